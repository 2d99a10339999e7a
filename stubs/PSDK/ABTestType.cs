// Stands in for the publisher SDK's A/B-test group of the player.
public enum ABTestType
{
    None,
    ATest,
    BTest
}
