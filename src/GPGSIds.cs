/*
 * Exposes one constant string used as the leaderboard identifier.
 */
using UnityEngine;

public static class GPGSIds
{
    public const string leaderboard_astro_leaderboard = "LEADERBOARD_ID_PLACEHOLDER";
}
