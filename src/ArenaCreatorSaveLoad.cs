/*
 * Keeps custom arenas in DataManager as strings under keys named CustomLevel plus an index, with
 * NumCustomLevels holding the count. SaveArena reads every stored arena, then overwrites the one
 * with the same name or appends a new slot. DeleteArena removes one key. Both then call
 * RealignArenas, which renumbers the surviving records into slots 0 to count minus 1 and persists
 * them. Each scan runs from 0 to the count inclusive and skips missing keys.
 */
using UnityEngine;
using System.Collections.Generic;

public class ArenaCreatorSaveLoad : MonoBehaviour
{


    public CustomArena CreateNewArena(int size)
    {
        int currentArenaNum = 0;
        // The empty-string check keeps an empty stored count from reaching int.Parse.
        if(DataManager.Instance.GetString("NumCustomLevels", "0") != string.Empty)
        {
            currentArenaNum = int.Parse(DataManager.Instance.GetString("NumCustomLevels", "0"));
        }
        // The new arena takes the current count as its index: with 3 stored arenas it gets index
        // 3.
        return new CustomArena(size, currentArenaNum);
    }

    public void RealignArenas()
    {
        List<string> allCustomArenas = new List<string>();
        int currentArenaNum = 0;
        if (DataManager.Instance.GetString("NumCustomLevels", "0") != string.Empty)
        {
            currentArenaNum = int.Parse(DataManager.Instance.GetString("NumCustomLevels", "0"));
        }
        for (int i = 0; i <= currentArenaNum; i++)
        {
            if (DataManager.Instance.HasKey("CustomLevel" + i.ToString()))
            {
                allCustomArenas.Add(DataManager.Instance.GetString("CustomLevel" + i.ToString(), string.Empty));
                // Each key is deleted once it is read, so no old key is left above the new count.
                DataManager.Instance.DeleteKey("CustomLevel" + i.ToString());
            }
        }

        List<string> keysToSave = new List<string>();
        for (int i = 0; i < allCustomArenas.Count; i++)
        {
            string[] splitString = allCustomArenas[i].Split(';');
            // Field 6 of each ';'-separated record is rewritten to the record's new slot, so each
            // record needs at least seven fields.
            splitString[6] = i.ToString();
            string modifiedString = string.Empty;
            for (int j = 0; j < splitString.Length; j++)
            {
                modifiedString += splitString[j];
                if (j != splitString.Length - 1)
                    modifiedString += ";";
            }
            keysToSave.Add("CustomLevel" + i.ToString());
            DataManager.Instance.SetString("CustomLevel" + i.ToString(), modifiedString);
        }

        DataManager.Instance.SetString("NumCustomLevels", allCustomArenas.Count.ToString());
        // The count and the slots emptied at the end are stored too, so a restart reads the same list.
        keysToSave.Add("NumCustomLevels");
        // Example: deleting slot 1 from slots 0 to 3, with a count of 4, moves records 0, 2 and 3
        // to 0, 1 and 2. The count becomes 3, and keys 3 and 4 join the save list in their emptied
        // state.
        for (int i = allCustomArenas.Count; i <= currentArenaNum; i++)
            keysToSave.Add("CustomLevel" + i.ToString());
        DataManager.Instance.Save(keysToSave);
    }

    public CustomArena LoadArena(int arenaIndex)
    {
        // Built with size 0 and the given index, then filled by InterpretString from the stored
        // record, or from an empty string when the key is missing.
        CustomArena arena = new CustomArena(0, arenaIndex);
        arena.InterpretString(DataManager.Instance.GetString("CustomLevel" + arenaIndex.ToString(), string.Empty));
        return arena;
    }

    public void SaveArena(CustomArena arena)
    {
        ProfileManager.Instance.saveBlade.SetVisible(true);
        List<CustomArena> allCustomArenas = new List<CustomArena>();
        int currentArenaNum = 0;
        if (DataManager.Instance.GetString("NumCustomLevels", "0") != string.Empty)
        {
            currentArenaNum = int.Parse(DataManager.Instance.GetString("NumCustomLevels", "0"));
        }
        for (int i = 0; i <= currentArenaNum; i++)
        {
            if (DataManager.Instance.HasKey("CustomLevel" + i.ToString()))
            {
                allCustomArenas.Add(LoadArena(i));
            }
        }

        int indexOfExistingArena = -1;
        for (int i = 0; i < allCustomArenas.Count; i++)
        {
            // Names are compared with ordinal, case-sensitive equality, and the first match wins.
            if (allCustomArenas[i].arenaName == arena.arenaName)
            {
                indexOfExistingArena = i;
                break;
            }
        }

        if (indexOfExistingArena == -1)
        {
            // A new name goes to the slot equal to the count, and the count rises by one: for
            // example slot 2, and a count of 3.
            arena.arenaIndex = currentArenaNum;
            DataManager.Instance.SetString("CustomLevel" + currentArenaNum.ToString(), arena.GenerateString());
            DataManager.Instance.SetString("NumCustomLevels", (currentArenaNum + 1).ToString());
        }
        else
        {
            // The list position is used as the slot; it matches the key only while slots are
            // contiguous, as RealignArenas leaves them.
            arena.arenaIndex = indexOfExistingArena;
            DataManager.Instance.SetString("CustomLevel" + indexOfExistingArena.ToString(), arena.GenerateString());
        }

        RealignArenas();
    }

    public void DeleteArena(int arenaIndex)
    {
        // This leaves a gap in the slot numbers, which RealignArenas then closes.
        DataManager.Instance.DeleteKey("CustomLevel" + arenaIndex.ToString());

        RealignArenas();
    }

    public bool ArenaExists(string arenaName)
    {
        int currentArenaNum = 0;
        if (DataManager.Instance.GetString("NumCustomLevels", "0") != string.Empty)
        {
            currentArenaNum = int.Parse(DataManager.Instance.GetString("NumCustomLevels", "0"));
        }
        // Loads each stored arena to compare its name and returns true on the first exact match.
        for (int i = 0; i <= currentArenaNum; i++)
        {
            if (DataManager.Instance.HasKey("CustomLevel" + i.ToString()))
            {
                CustomArena arena = LoadArena(i);
                if (arena.arenaName == arenaName)
                {
                    return true;
                }
            }
        }
        return false;
    }
}
