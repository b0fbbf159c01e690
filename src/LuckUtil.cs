/*
 * Rolls a luck check: when player luck is used and the player is flagged always-lucky, the result
 * is lucky at once; otherwise a positive luck, scaled by the given ratio and the shared 0.8 nerf,
 * must reach a random integer from 0 to 8.
 */
using UnityEngine;

public class LuckUtil{

    public static float luckExtraNerfRatio = 0.8f;

    public static LuckTypes AssertWhichLuckTypeWillBeApplied(int luck, float luckApplicationRatio = 1.0f,bool usesPlayerLuck = true){
        LuckTypes luckTypeToReturn = LuckTypes.NONE;

        if (usesPlayerLuck) {
            Player player = SceneUtils.FindObject<Player>();
            if (player.GetCharacterControl () && player.GetCharacterControl ().IsAlwaysLucky ()) {
                return LuckTypes.LUCKY;
            }
        }

        if (luck > 0) {
            // Luck 5 at ratio 1 scales to 4.0, so rolls 0 to 4 succeed, which is five chances in
            // nine.
            int randomLuckNumber = Random.Range (0, 9);
            if (luck * luckApplicationRatio* luckExtraNerfRatio >= randomLuckNumber) {
                luckTypeToReturn = LuckTypes.LUCKY;
            } else {
                luckTypeToReturn = LuckTypes.UNLUCKY;
            }
        } else {
            luckTypeToReturn = LuckTypes.UNLUCKY;
        }

        return luckTypeToReturn;
    }
}
