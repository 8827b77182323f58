/*
 * Shared constants: leaderboard id, store page address, share texts and a minimum displacement
 * value.
 */
using UnityEngine;

public class Common
{
    public const string IDLeaderBoardScore = "YOUR_LEADERBOARD_ID";

    public const string urlRate = "https://play.google.com/store/apps/details?id=com.example.streetskater";

    public const string shareSubject = "Street Skater 3D";
    public const string shareString = "Hey! I'm playing Street Skater 3D. Get your skate and let those wheels roll! ";

    public const int cMinDesplazamiento = 50;
}
