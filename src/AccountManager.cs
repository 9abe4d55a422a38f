/*
 * Keeps the player profiles. Each Account holds lifetime match stats, progress on each challenge
 * and medal counts, and AccountManager keeps all of them in one static list that every caller
 * shares. ApplyStatsToAccount adds to the stats after a match, and CreateNewAccount and
 * RemoveAccount save the list as soon as they change it. SaveAccounts turns the list into one
 * string stored under the "UserAccounts" key of DataManager, and LoadAccounts rebuilds the list
 * from it, so the field order in those two methods must match. LoadAccounts writes through the
 * instance set in Awake, so an AccountManager must have woken first.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

[Serializable]
public class Account
{
    public string name;
    public bool AI;
    public int symbol;

    public int wins;
    public int losses;
    public int goals;
    public int selfGoals;
    public int checks;
    public int deaths;
    public float holdTime;

    /// <summary>
    /// There are ten slots, one per challenge. LoadAccounts reads as many saved values as a fresh
    /// array has slots, so this length fixes the saved record layout.
    /// </summary>
    public int[] challengeScores;

    public int shotblockerMedals;
    public int roughhouserMedals;
    public int untouchableMedals;

    public Account(string name_ = "", bool AI_ = false, int symbol_ = 0, int wins_ = 0, int losses_ = 0, int goals_ = 0, int selfGoals_ = 0, int checks_ = 0, int deaths_ = 0, float holdTime_ = 0)
    {
        name = name_;
                AI = AI_;
                symbol = symbol_;

                wins = wins_;
                losses = losses_;
                goals = goals_;
                selfGoals = selfGoals_;
                checks = checks_;
                deaths = deaths_;
                holdTime = holdTime_;

                challengeScores = new int[10];
                for(int i = 0; i < challengeScores.Length; ++i)
                {
                    challengeScores[i] = -2;//-2 means professional locked. -1 means open. Non-negative number means best score.
                }
                // Only the first challenge starts open. The other nine stay locked at -2 until
                // other code writes a score into them.
                challengeScores[0] = -1;

                shotblockerMedals = 0;
                roughhouserMedals = 0;
                untouchableMedals = 0;
    }

    public string StatsToString()
    {
        return name + "\n" + "Wins: " + wins.ToString() + "\n" + "Losses: " + losses.ToString() + "\n" + "Goals: " + goals.ToString() + "\n" + "Self Goals: " + selfGoals.ToString() + "\n" + "Checks: " + checks.ToString() + "\n" + "Deaths: " + deaths.ToString() + "\n" + "Hold Time: " + holdTime.ToString();
    }

    /// <summary>
    /// Adds one match's PlayerData totals to the lifetime stats, then credits medals. Each entry in
    /// MedalManager.chosenMedals whose topPlayer is this same PlayerData raises the matching
    /// counter by one. Null slots and any other medal types are skipped. The result depends on
    /// chosenMedals already holding this match's medals when the method is called.
    /// </summary>
    public void ApplyStatsToAccount(PlayerData playerData)
    {
        wins += playerData.wins;
        losses += playerData.losses;
        goals += playerData.goals;
        selfGoals += playerData.selfGoals;
        checks += playerData.checks;
        deaths += playerData.deaths;
        holdTime += playerData.holdTime;

        foreach (Medal medal in MedalManager.chosenMedals)
        {
            if (medal != null && medal.topPlayer == playerData)
            {
                if (medal.medalType == MedalManager.MedalType.MOSTINTERCEPTIONS)
                    shotblockerMedals++;
                else if (medal.medalType == MedalManager.MedalType.MOSTCHECKS)
                    roughhouserMedals++;
                else if (medal.medalType == MedalManager.MedalType.LEASTDEATHS)
                    untouchableMedals++;
            }
        }
    }

    /// <summary>
    /// The AI flag is also left as it is.
    /// </summary>
    public void Reset()
    {
        wins = 0;
        losses = 0;
        goals = 0;
        selfGoals = 0;
        checks = 0;
        deaths = 0;
        holdTime = 0;
        // As in the constructor only the first challenge is open; name and symbol are kept.
        challengeScores = new int[10];
        for (int i = 0; i < challengeScores.Length; ++i)
        {
            challengeScores[i] = -2;//-2 means professional locked. -1 means open. Non-negative number means best score.
        }
        challengeScores[0] = -1;
        shotblockerMedals = 0;
        roughhouserMedals = 0;
        untouchableMedals = 0;
    }
}

public class AccountManager : MonoBehaviour 
{
    public static AccountManager instance;
    public static List<Account> accounts = new List<Account>();

    public List<Account> accountsDebug;

    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// The new account starts with zeroed stats and only the first challenge open. It is added at
    /// the end of the list without sorting and saved at once.
    /// </summary>
    public static Account CreateNewAccount(string name, int symbol = 0)
    {
        Account account = new Account(name);
        account.symbol = symbol;
        accounts.Add(account);
        SaveAccounts();
        return account;
    }

    /// <summary>
    /// The account is reset in place and stays in accounts, so it is still written by SaveAccounts,
    /// with zeroed values.
    /// </summary>
    public static void RemoveAccount(Account account)
    {
        account.Reset();

        SaveAccounts();
    }

    /// <summary>
    /// Writes one record per account, with records joined by ';' and fields by ','. Field order is
    /// 0 name, 1 symbol, 2 wins, 3 losses, 4 goals, 5 selfGoals, 6 checks, 7 deaths, 8 holdTime, 9
    /// to 18 the ten challenge scores, and 19 to 21 the shotblocker, roughhouser and untouchable
    /// medals: 22 fields in all. An empty list stores an empty string.
    /// </summary>
    public static void SaveAccounts()
    {
        string stringToSave = string.Empty;
        for (int i = 0; i < accounts.Count; ++i)
        {
            //prepare separators
            if (i != 0)
            {
                // The separator goes before every record except the first, so two accounts give
                // "A;B" with no trailing ';'.
                stringToSave += ";";
            }

            string accountString = string.Empty;
            accountString += accounts[i].name;
            accountString += ",";
            accountString += accounts[i].symbol.ToString();
            accountString += ",";
            accountString += accounts[i].wins.ToString();
            accountString += ",";
            accountString += accounts[i].losses.ToString();
            accountString += ",";
            accountString += accounts[i].goals.ToString();
            accountString += ",";
            accountString += accounts[i].selfGoals.ToString();
            accountString += ",";
            accountString += accounts[i].checks.ToString();
            accountString += ",";
            accountString += accounts[i].deaths.ToString();
            accountString += ",";
            // The float is written and read back with a dot whatever the culture, so it stays one
            // field.
            accountString += accounts[i].holdTime.ToString(System.Globalization.CultureInfo.InvariantCulture);

            // Writes one field per challenge slot, in slot order. A fresh account writes -1
            // followed by nine -2 values.
            for (int k = 0; k < accounts[i].challengeScores.Length; ++k)
            {
                accountString += ",";
                accountString += accounts[i].challengeScores[k].ToString();
            }

            accountString += ",";
            accountString += accounts[i].shotblockerMedals.ToString();
            accountString += ",";
            accountString += accounts[i].roughhouserMedals.ToString();
            accountString += ",";
            accountString += accounts[i].untouchableMedals.ToString();

            stringToSave += accountString;
        }
        DataManager.Instance.SetString("UserAccounts", stringToSave);
    }

    /// <summary>
    /// Replaces the whole list with the stored data. An empty stored string splits into a single
    /// empty segment, which is skipped, so the list ends up empty.
    /// </summary>
    public static void LoadAccounts()
    {
        string savedAccounts = DataManager.Instance.GetString("UserAccounts", string.Empty);
        accounts = new List<Account>();

        string[] accountStrings = savedAccounts.Split(';');
        for(int i = 0; i < accountStrings.Length; ++i)
        {
            // Empty segments, such as one from a doubled ';', are skipped rather than parsed.
            if (accountStrings[i] != string.Empty)
            {
                Account account = new Account();

                string[] elements = accountStrings[i].Split(',');

                account.name = elements[0];
                account.symbol = int.Parse(elements[1]);
                account.wins = int.Parse(elements[2]);
                account.losses = int.Parse(elements[3]);
                account.goals = int.Parse(elements[4]);
                account.selfGoals = int.Parse(elements[5]);
                account.checks = int.Parse(elements[6]);
                account.deaths = int.Parse(elements[7]);
                account.holdTime = float.Parse(elements[8], System.Globalization.CultureInfo.InvariantCulture);

                //this is to handle if we don't have challenge scores saved
                if (elements.Length < 10)
                {
                    for (int k = 0; k < account.challengeScores.Length; ++k)
                    {
                        account.challengeScores[k] = -2;//-2 means professional locked. -1 means open. Non-negative number means best score.
                    }
                    account.challengeScores[0] = -1;
                }
                else
                {
                    for (int k = 0; k < account.challengeScores.Length; ++k)
                    {
                        // Scores sit in fields 9 to 18, so field 9 + k fills slot k: slot 0 comes
                        // from index 9 and slot 9 from index 18.
                        account.challengeScores[k] = int.Parse(elements[9 + k]);
                    }
                }

                //this is to handle if we don't have medals saved
                if (elements.Length < 20)
                {
                    account.shotblockerMedals = 0;
                    account.roughhouserMedals = 0;
                    account.untouchableMedals = 0;
                }
                else
                {
                    // Medal counts come from fields 19, 20 and 21, right after the last challenge
                    // score at 18.
                    account.shotblockerMedals = int.Parse(elements[19]);
                    account.roughhouserMedals = int.Parse(elements[20]);
                    account.untouchableMedals = int.Parse(elements[21]);
                }

                accounts.Add(account);
            }
        }

        // Both names now point to the same list object until the next load replaces accounts.
        instance.accountsDebug = accounts;
    }

    /// <summary>
    /// Sorts accounts in place by name with an insertion sort. Each entry is lifted out, and
    /// earlier entries whose names compare greater are shifted one place right until its slot is
    /// found, so equal names keep their order. Example: with C, A, B, the first pass gives A, C, B
    /// and the second gives A, B, C. The new order is stored only when SaveAccounts next runs.
    /// </summary>
    public static void AlphabetizeAccounts()
    {
        for (int sortedIndex = 1; sortedIndex < accounts.Count; sortedIndex++)
        {
            Account valueToSort = accounts[sortedIndex];

            // find the index where the selected value should be inserted
            int copyIndex = sortedIndex - 1;
            while (copyIndex >= 0 && accounts[copyIndex].name.CompareTo(valueToSort.name) > 0)
            {
                accounts[copyIndex + 1] = accounts[copyIndex];
                copyIndex--;
            }
            accounts[copyIndex + 1] = valueToSort;
        }
    }
}
