// Stand-in for the sign-in and leaderboard service (Social and the Play Games plug-in): sign-in works unless a test says not (Engine.SignInWorks); boards keep the best score.
using System;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        bool authenticated { get; }
        void Authenticate(Action<bool> callback);
    }
}

namespace UnityEngine
{
    public static class Social
    {
        class LocalUser : ILocalUser
        {
            public bool authenticated => Engine.signedIn;

            /// <summary>
            /// The callback runs at once, inside the call, and the outcome comes from
            /// Engine.SignInWorks; the real service answers later, after its sign-in flow.
            /// </summary>
            public void Authenticate(Action<bool> callback)
            {
                Engine.signedIn = Engine.SignInWorks;
                Engine.Print("sign-in: " + (Engine.signedIn ? "signed in" : "failed"));
                callback(Engine.signedIn);
            }
        }

        public static ILocalUser localUser { get; } = new LocalUser();

        /// Keeps the best score per board and answers true.
        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            Engine.Leaderboards[board] = Math.Max(score, Engine.Leaderboards.TryGetValue(board, out var best) ? best : 0);
            Engine.Print("leaderboard: " + score + " reported to " + board);
            callback(true);
        }

        public static void ShowLeaderboardUI()
        {
            var boards = "";
            foreach (var b in Engine.Leaderboards) boards += " " + b.Key + "=" + b.Value;
            Engine.Print("leaderboard:" + (boards == "" ? " no scores" : boards));
        }
    }
}

namespace GooglePlayGames.BasicApi
{
    public struct PlayGamesClientConfiguration
    {
        public class Builder
        {
            public PlayGamesClientConfiguration Build() => new PlayGamesClientConfiguration();
        }
    }
}

namespace GooglePlayGames
{
    public class PlayGamesPlatform
    {
        public static void InitializeInstance(BasicApi.PlayGamesClientConfiguration configuration) { }

        public static PlayGamesPlatform Activate()
        {
            UnityEngine.Engine.Print("sign-in: play games platform active");
            return new PlayGamesPlatform();
        }
    }
}
