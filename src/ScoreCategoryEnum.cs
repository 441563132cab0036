// The categories a run's score is counted in (Player.RunScoreStats holds a PlayerPointsStat for each).
public enum ScoreCategoryEnum
{
    Total,
    EncounterSucceed,
    CompletedAdventureCards,
    CompletedTrialCards,
    AdventureQuestSuccess,
    SacrificedEquipment,
    SacrificedBlessings,
    WillingCurses,
    Special,
}
