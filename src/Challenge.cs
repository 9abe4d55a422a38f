/*
 * Holds the fixed data for one challenge: its kind, its title, description and reward texts, a
 * reward key, whether low or high scores rank better, its medal score thresholds and the challenge
 * that follows it. The constructor sets every field, and all of them stay public.
 */
using UnityEngine;

public class Challenge {
    public enum ScoreType
	{
		LOWSCORE,HIGHSCORE
	};
    public string bestScoreUnit;
    public string title;
    public string description;
    public string rewardText;
    public string rewardKey;
    public ScoreType scoreType;
    public enum ChallengeType
	{
		SPARKLETEAM,TARGETPRACTICE,TOXICTEAM,OBSTACLECOURSE,NEONTEAM,SHOOTOUT,GOLDTEAM,GOALIEPRACTICE,FIRETEAM
	};
    public ChallengeType challengeType;
    public ChallengeType nextChallenge;
    
    /// <summary>
    /// The array reference is stored as passed, so the caller and this challenge share the same
    /// array.
    /// </summary>
    public int[] medalScores;
    
    public Challenge(ChallengeType challengeType_,string title_,string description_,string bestScoreUnit_,string rewardText_,string rewardKey_,ScoreType scoreType_,int[] medalScores_,ChallengeType nextChallenge_){
	    challengeType = challengeType_;
        title = title_;
        description = description_;
        bestScoreUnit = bestScoreUnit_;
        rewardText = rewardText_;
        rewardKey = rewardKey_;
        scoreType = scoreType_;
        medalScores = medalScores_;
        nextChallenge = nextChallenge_;
    }
}
