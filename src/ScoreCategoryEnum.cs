// The categories a run's score is counted in (Player.RunScoreStats holds a PlayerPointsStat for each). Two of them
// go by two names: a won trial card is a completed trial card, a won adventure quest a completed adventure card.
public enum ScoreCategoryEnum
{
    Total,
    CompletedTrialCards,
    EncounterSucceed = CompletedTrialCards,
    CompletedAdventureCards,
    AdventureQuestSuccess = CompletedAdventureCards,
    SacrificedEquipment,
    SacrificedBlessings,
    WillingCurses,
    Special,
}
