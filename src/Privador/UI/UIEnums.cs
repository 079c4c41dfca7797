/*
 * Declares the enumerations the UI layer shares: an ID for each screen, the four kinds of popup,
 * and three difficulty levels. The global using alias lets code anywhere in the project write
 * UIEnums.UIScreenID or UIEnums.UIPopupType without its own using directive, as UIPopUpManager and
 * UnlockableItem do.
 */
global using UIEnums = Privador.UI.UIEnums;
using UnityEngine;

namespace Privador.UI
{
    /// <summary>
    /// UIEnums handles the definition of various states the game milestone can be and various IDs of screens and popups
    /// </summary>
    namespace UIEnums
    {
        //Screen IDs
        public enum UIScreenID
        {
            /// <summary>
            /// NONE takes the value 0, which is also what an unassigned UIScreenID field holds.
            /// </summary>
            NONE,
            TapToPlay,
            loginScreen,
            MainMenu,
            Challenges,
            EX_Challenge,
            Exibition,
            EX_Exibition,
            PlayerProfile,
            Multiplayer,

            Practice,
            Tournaments,
            Donot_Usethis,
            CustomTeam,
            PointTable,
            Tournaments_MatchCenter,
            Tournaments_MatchesInfoCenter,
            Tournament_MatchComplete,
            Tournament_KnockOut,
            Store,

            Ex_Store,
            Achievements,
            Options,
            LevelSelection,
            Credits,
            HUD,
            PauseMenu,
            GameOver,
            Settings,
            Toss,

            ScoreCard,
            BowlerSelection,
            Tutorial,
            SessionOver,
            Initial,
            ChallengeInfo,
            ChallengeBatsmanInfo,
            ChallengeBowlerInfo,
            ChallengeComplete,
            TimeFrame,

            Tournaments_SemiFinal,
            Tournaments_WorldCupWin,
            ClaimRewards,
            TimerMode,
            /// <summary>
            /// The members up to TimerMode take the implicit values 0 through 43, so QuickPlay = 44
            /// continues the sequence without a gap. Adding or removing a member above this point
            /// would shift every earlier implicit value, and the shifted values could collide with
            /// the explicit numbers below.
            /// </summary>
            QuickPlay = 44,
            StoryComicPanel = 45,
            TestMatchModeUI = 46,
            KeeperHUD = 47,
            StoreCoinsScreen = 48,

            GPGSScreen = 49,
            ReviveUIScreen = 50,
            ContestMenu = 51,
            ContestHighScores = 52,
            PostScreenShot = 53,
            DailyChallengeScreen = 54,
            RewardsScreen = 55,
            BeachExhibition = 56,
            LeaguesScreen = 57,
            OnlinePlayersScreen = 58,
            BatsmenIntro = 59,
            TournamentOverScreen = 60,
            MultiplayerScreen_MainMenu = 61,
            ChallengeModePlayers = 62,

            //Sri lanka specific
            StoreSrilanka = 63,
            DailyRewards = 64,

            //High Fidelity specific
            MultiplayerExit = 65,
            MailBoxScreen = 66
        }

        /// <summary>
        /// The UIPopUpManager.ShowPopup overloads pick a type from the arguments they receive: Info
        /// carries one close action, Prompt carries yes and no actions, Timed carries a close delay
        /// and Static carries no callbacks.
        /// </summary>
        public enum UIPopupType
        {
            Info,
            Prompt,
            Timed,
            Static
        }

        /// <summary>
        /// No values are set, so Easy is 0, Normal is 1 and Legend is 2.
        /// </summary>
        public enum DifficultyLevel
        {
            Easy,
            Normal,
            Legend
        }
    }
}
