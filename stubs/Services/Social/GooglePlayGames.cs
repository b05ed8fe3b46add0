// Stand-in for the Google Play Games plugin: activation is logged (UnityEngine.Social is the sign-in);
// the multiplayer types exist only because the game names them.
using UnityEngine;

namespace GooglePlayGames
{
    public class PlayGamesPlatform
    {
        public static bool DebugLogEnabled;

        public static void Activate()
        {
            Debug.Log("PlayGamesPlatform.Activate");
        }
    }
}

namespace GooglePlayGames.BasicApi.Multiplayer
{
    public class TurnBasedMatch { }

    public class Invitation { }
}
