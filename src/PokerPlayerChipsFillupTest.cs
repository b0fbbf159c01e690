/*
 * Checks chip fill-up on the player held in usedPokerPlayer. For each amount it clears the
 * player's chips, fills the bet up to that amount, and asserts whether a chip of the given type is
 * present. It also asserts that the chips add up to exactly that amount. Test expects the chip
 * type to be present, and TestIfFails expects it to be absent.
 */
using UnityEngine;

public class PokerPlayerChipsFillupTest : MonoBehaviour {
    /// <summary>
    /// Must be assigned before Start runs; every test reads it and resets its chips.
    /// </summary>
    public PokerPlayer usedPokerPlayer;

    public PokerPlayerChipsFillupTest() {
        
    }

    void Start() {
        Test(100000, PokerChipType.BLACK);

        Test(25000, PokerChipType.PINK);

        Test(5000, PokerChipType.BLUE);

        Test(500, PokerChipType.PURPLE);

        Test(100, PokerChipType.ORANGE);

        Test(25, PokerChipType.GREEN);

        Test(5, PokerChipType.RED);

        Test(1125, PokerChipType.PURPLE);
        Test(1305, PokerChipType.PURPLE);

        TestIfFails(1301, PokerChipType.BLUE);
        TestIfFails(5, PokerChipType.GREEN);
        TestIfFails(25, PokerChipType.ORANGE);
    }

    private void Test(int amount, PokerChipType expectedPokerChipType) {
        // Resetting first keeps chips from the prior call out of both the type check and the
        // total.
        usedPokerPlayer.GetPokerChipsContainer().ResetPokerChips();
        usedPokerPlayer.FillUpBetAmountTo(amount);
        bool chipWithGivenTypeFound = usedPokerPlayer.GetPokerChipsContainer().GetChips().Find((PokerChip pokerChip) => {
            return pokerChip.GetChipType() == expectedPokerChipType;
        });
        Assert.AssertTrue(chipWithGivenTypeFound);
        Assert.AssertEquals(amount, usedPokerPlayer.GetChipsValue());
    }

    private void TestIfFails(int amount, PokerChipType expectedPokerChipType)   {
        usedPokerPlayer.GetPokerChipsContainer().ResetPokerChips();
        usedPokerPlayer.FillUpBetAmountTo(amount);
        bool chipWithGivenTypeFound = usedPokerPlayer.GetPokerChipsContainer().GetChips().Find((PokerChip pokerChip) => {
            return pokerChip.GetChipType() == expectedPokerChipType;
        });
        Assert.AssertFalse(chipWithGivenTypeFound);
        Assert.AssertEquals(amount, usedPokerPlayer.GetChipsValue());
    }

    void Update() {

    }   
}
