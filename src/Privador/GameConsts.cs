/*
 * Holds the game's shared constants: integer prices and rewards, string keys for saved preferences
 * and progress, scene names as strings, two tag strings, and the enums used for modes, cricket
 * rules, cameras, store items, tutorials and teams. Nothing here runs; other code reads these
 * values, and the global aliases let it write Enums.X or GameConsts.X without the full namespace.
 * Most enums take implicit values from their position, so inserting or reordering members
 * renumbers every later member, which matters wherever those numbers are saved, cast or compared.
 */
global using Enums = Privador.GameConsts.Enums;
global using GameConsts = Privador.GameConsts;
global using Scenes = Privador.GameConsts.Enums.Scenes;
namespace Privador
{
    namespace GameConsts
    {
        /// <summary>
        /// Being const, each value is compiled into every place that uses it, so code in another
        /// assembly keeps the old number until it is rebuilt.
        /// </summary>
        public class Consts
        {
            #region StoreItem Constants
            public const int item1Price = 100;
            public const int tournametLeagueReward = 200;
            public const int tournametQuatersReward = 500;
            public const int tournametSemiReward = 500;
            public const int tournametFinalReward = 1000;
            public const int bike2Price = 1500;
            public const int bike3Price = 3000;
            public const int bike4Price = 4500;
            public const int bike5Price = 6000;
            #endregion
        }

        /// <summary>
        /// Each string is the key a value is saved and read under, so changing the string, not the
        /// constant name, makes data saved under the old key unreachable through it; keys must also
        /// stay distinct or two settings would share one stored value, and all keys here currently
        /// differ.
        /// </summary>
        public class Prefs
        {
            #region PlayerPref Constants
            public const string muteMusic = "MuteMusic";
            public const string muteSFX = "MuteSFX";
            public const string totalCoins = "TotalCoins";
            public const string purchasedIds = "PurchasedIDs";
            public const string equippedBatID = "EquippedBatID";
            public const string equippedBallID = "EquippedBallID";
            public const string interstitialCountForStore = "InterstitialCountForStore";
            /// <summary>
            /// The key text is deviceVibration, not the constant's name, so look it up by this
            /// string when inspecting stored values.
            /// </summary>
            public const string vibration = "deviceVibration";
            public const string timerModeBestScore = "T@B@S";
            public const string storyModeCurrentIndex = "S@Index";
            public const string storyModePlayerCurrentUpgrade = "S@PlayerUpgrade";
            //adding for challenge mode
            public const string taskModeId = "T@skIndex";
            // add for drag race
            public const string dragRaceRank = "D@R@Rank";
            public const string dragRaceAssetBundleURL = "B@Mode@BundleURL";
            public const string storyComicsBundle = "S@C@BundleURL";
            public const string bikesUnlocked = "B@UnLocked";

            public const string revives = "RevivesC0unt";
            public const string vodafoneCoins = "VodafoneC0unt";
            public const string session = "Se$$ion";
            public const string lostMatchCount = "lostMATCHCoount";
            // Series
            public const string seriesModeCurrentIndex = "Se@Index";
            public const string IndVsNZCurrentIndex = "Se_IndVsNZ@Index";
            // power shots
            public const string powerShots = "P0w@rShOT5";
            // keyword for commentary
            public const string commentaryBundleBase = "c0m#n7y_";
            // keywors for online multi player
            public const string challengeModePlayersIconsBundle = "challeng3M0d3Pl@yers_Ic0ns";
            public const string dominatorModeplayerIconsBundle = "d0min@t0rM0d3Pl@yers_Ic0ns";

            // Super Sixes
            public const string superSixesCurrentIndex = "SuperSixes@Index";

            #endregion
        }

        /// <summary>
        /// Order and spelling here do not follow the Scenes enum: mainMenu is "Menu" while the enum
        /// says MainMenu, keepingMode is "MiniKeeperGame" against KeeperMode, and Ice and Pune swap
        /// places, so neither can be derived from the other by position or by ToString.
        /// </summary>
        public class Scenes
        {
            #region Scenes
            public const string mainMenu = "Menu";
            public const string loading = "Loading";
            public const string demo = "Demo";
            public const string StadiumA_Day = "InGameStadiumA_DAY";
            public const string StadiumA_NIGHT = "InGameStadiumA_NIGHT";

            public const string Stadium_Beach = "InGameStadium_Beach";
            public const string Stadium_City = "InGameStadium_City";
            public const string Stadium_Colombo = "InGameStadium_Colombo";
            public const string Stadium_Galle = "InGameStadium_Galle";
            public const string Stadium_Privador_Open = "InGameStadium_Privador_Open";
            public const string Stadium_Privador_Closed = "InGameStadium_Privador_Closed";
            public const string Stadium_Eden_Garden = "InGameStadium_Eden_Garden";
            public const string Stadium_Ice = "InGameStadium_Ice";
            public const string InGameStadium_Pune = "InGameStadium_Pune";
            public const string InGameStadium_Wankhede = "InGameStadium_Wankhede";
            public const string InGameStadium_Dubai = "InGameStadium_Dubai";
            public const string InGameStadium_Eden_Park = "InGameStadium_Eden_Park";
            public const string Stadium_3 = "InGameStadium_3";

            public const string BowlingScene = "Bowling";
            public const string PlayerProfileSystem = "PlayerProfileSystem";
            public const string keepingMode = "MiniKeeperGame";
            public const string dragRace = "DragRace";
            #endregion
        }

        /// <summary>
        /// These strings are compared against GameObject tags, so each must equal a tag name
        /// exactly, case included.
        /// </summary>
        public class Tags
        {
            #region Tags
            public const string player = "Player";
            public const string enemy = "Enemy";
            #endregion
        }

        namespace Enums
        {
            #region Enums

            /// <summary>
            /// Numbering starts at 1, so Conqueror is 1 and Immortality 11; the default value 0
            /// names no achievement, and code turning stored numbers back into members has to allow
            /// for that.
            /// </summary>
            public enum AchievementNames
            {
                Conqueror = 1,
                Achiever,
                Three_is_a_treat,
                Two_is_better_than_one,
                Centurion,
                Rock_solid,
                Hunger_for_wickets,
                First_win,
                Maiden_Wicket,
                Superman,
                Immortality,
            }

            /// <summary>
            /// Values run from MainMenu 0 to Bowling 30 and NONE 31, with Day through RigAWkt
            /// taking 32 to 37.
            /// </summary>
            public enum Scenes
            {
                MainMenu,
                Loading,
                Demo,
                InGameStadiumA_DAY,
                InGameStadiumA_NIGHT,
                PlayerProfileSystem,
                KeeperMode,
                DragRace,
                InGameStadium_Beach,
                InGameStadium_City,
                InGameStadium_Colombo,
                InGameStadium_Galle,
                InGameStadium_Privador_Open,
                InGameStadium_Privador_Closed,
                InGameStadium_Eden_Garden,
                InGameStadium_Pune,
                InGameStadium_Ice,
                InGameStadium_Wankhede,
                InGameStadium_Dubai,
                InGameStadium_Eden_Park,
                InGameStadium_3,
                /// <summary>
                /// The Ralvozo stadiums step Day, Night, Cloudy for 1 and 2 but Day, Cloudy, Night
                /// for 3, so a climate variant cannot be found by one fixed offset from a stadium's
                /// Day value.
                /// </summary>
                Stadium_Ralvozo_1_Day,
                Stadium_Ralvozo_1_Night,
                Stadium_Ralvozo_1_Cloudy,
                Stadium_Ralvozo_2_Day,
                Stadium_Ralvozo_2_Night,
                Stadium_Ralvozo_2_Cloudy,
                Stadium_Ralvozo_3_Day,
                Stadium_Ralvozo_3_Cloudy,
                Stadium_Ralvozo_3_Night,
                Bowling,
                NONE,
                // Named by Button_Click and MainMenu; kept after NONE so LoadNextLevel still ends
                // at NONE after Bowling.
                Day,
                Night,
                Beach,
                BeachNight,
                RigA,
                RigAWkt,
            }

            /// <summary>
            /// Like most enums here, None comes first as 0, so a field that is never assigned reads
            /// as None.
            /// </summary>
            public enum BattingControlsType
            {
                None,
                Swipe,
                Tap,
            }

            /// <summary>
            /// MultiPlayerChallenge (5) and MultiPlayer (13) are separate modes, as are Challenge
            /// (2), BattingChallenges (6) and DailyChallenge (12), so branch on the exact member.
            /// </summary>
            public enum GameMode
            {
                None,
                Story,
                Challenge,
                Exibition,
                Tournament,
                MultiPlayerChallenge,
                BattingChallenges,
                QuickPlay,
                TimerMode,
                DragRace,
                WicketKeeping,
                TestMatch,
                DailyChallenge,
                MultiPlayer,
                Series,
                Dominator,
                HitSixer
            }

            /// <summary>
            /// None is -1, so the default value 0 of an unassigned field is English, not None.
            /// </summary>
            public enum Language
            {
                None = -1,
                English = 0,
                Hindi = 1,
            }

            /// <summary>
            /// Starts at 1 like AchievementNames, Wins 1 through Wickets 7, leaving 0 unnamed.
            /// </summary>
            public enum  LeaderboardNames
            {
                Wins = 1,
                Fours,
                Sixes,
                TImerModeScore,
                KeeperMode,
                TotalScore,
                Wickets,
            }
            //Batsman types. batting skill, sixer, both.
            public enum BatSkillType
            {
                None,
                Power,
                Skill,
                Both
            }

            //Bowler Types. Swing, pace, both.
            public enum BallSkillType
            {
                None,
                Swing,
                Speed,
                Both
            }

            /// <summary>
            /// Valid is 0, so an unassigned ball reads as a legal delivery; the other three members
            /// are kinds of extra.
            /// </summary>
            public enum BallType
            {
                Valid,
                Wide,
                LegNoBall,
                HighNoBall
            }

            /// <summary>
            /// The value is stars minus one, OneStar 0 to ThreeStar 2, whereas ChallengeStarType
            /// gives Star_Three 3 because NotCompleted takes 0.
            /// </summary>
            public enum StarType
            {
                OneStar,
                TwoStar,
                ThreeStar,
            }

            /// <summary>
            /// Two levels only; Difficulty below is a separate three-level enum, and casting
            /// between them maps Hard 1 onto Impossible.
            /// </summary>
            public enum GameDiffulty
            {
                Easy,
                Hard
            }

            /// <summary>
            /// StoreITemType names similar categories in upper case with different numbers (BAT is
            /// 2 there, Bat is 1 here), so the two cannot be cast into each other.
            /// </summary>
            public enum Store
            {
                None,
                Bat,
                Ball,
                HeadGear,
                Costume,
                Coins
            }

            /// <summary>
            /// Values are positions, not over counts: Thirty 0, Twenty 1, Ten 2, Three 3, Fifty 4,
            /// so neither the number nor its order gives the match length, and a lookup is needed
            /// to turn one into overs.
            /// </summary>
            public enum Overs
            {
                Thirty,
                Twenty,
                Ten,
                Three,
                Fifty,
            }

            public enum Difficulty
            {
                Standard,
                Impossible,
                Insane
            }

            public enum SwipeLength
            {
                Short,
                Long
            }

            /// <summary>
            /// Cardinal directions take 1 to 4 clockwise from Up and diagonals 5 to 8, but the
            /// diagonals are not clockwise (UpRight 5, Upleft 6, DownRight 7), so a direction
            /// cannot be rotated by adding to its value.
            /// </summary>
            public enum SwipeDirection
            {
                None,
                Up,
                Right,
                Down,
                Left,
                UpRight,
                Upleft,
                DownRight,
                DownLeft
            }

            public enum BattingStyle
            {
                None,
                RightHand,
                LeftHand,
            }

            public enum GroundType
            {
                Green,
                Dusty,
                Dead,
            }

            public enum ByesType
            {
                None,
                LegBye,
                Bye,
            }

            /// <summary>
            /// Left is 1 here while LeftHand is 2 in BattingStyle, so one cannot be cast to the
            /// other.
            /// </summary>
            public enum PlayerSide
            {
                None,
                Left,
                Right,
            }

            public enum PlayerType
            {
                None,
                BatsMan,
                Bowler,
                AllRounder,
                WicketKeeper
            }

            public enum RunState
            {
                None,
                Running,
                Reached,
            }

            public enum PlayerPosition
            {
                None,
                Batting,
                BattingLeft,
                BattingRight,
                RunnerLeft,
                RunnerRight,
            }

            /// <summary>
            /// Shares names with CameraStates, but only None to BattingBroadCast (0 to 3) match in
            /// both name and value; Replay is 12 here and 15 there, so convert between them by name
            /// rather than by cast.
            /// </summary>
            public enum CameraID
            {
                None,
                Default,
                BattingIdle,
                BattingBroadCast,
                BattingThirdPerson,
                StadiumIntro,
                RunningOrtho,
                Runout,
                UICamera,
                KeeperView,
                Cheerleaders,
                FielderCelebrations,
                Replay
            }

            public enum CameraStates
            {
                None,
                Default,
                BattingIdle,
                BattingBroadCast,
                BattingTP,
                FollowBall,
                BowlingIdle,
                Bowling,
                Feilding,
                CatchingMinigame,
                StadiumIntro,
                Runout,
                KeeperView,
                Cheerleaders,
                FielderCelebrations,
                Replay
            }

            public enum SessionType
            {
                None,
                Batting,
                Bowling,
                Fielding,
                TeamBatting,
                TeamBowling,
                Extras,
            }


            public enum SessionStatus
            {
                None,
                Available,
                Active,
                InActive
            }


            /// <summary>
            /// Each plain action owns one bit, TapAnywhere 1 up to Deffend 1024, so actions can be
            /// combined with | and tested with &amp; or HasFlag.
            /// </summary>
            [System.Flags]
            public enum TutorialActions
            {
                None = 0,
                TapAnywhere = 1 << 0,
                SetShotTypeGround = 1 << 1,
                SetShotTypeLoft = 1 << 2,
                MoveBatsman = 1 << 3,
                SwipeLeft = 1 << 4,
                SwipeRight = 1 << 5,
                SwipeDownLeft = 1 << 6,
                SwipeUp = 1 << 7,
                PressRunButton = 1 << 8,
                ConnectShot = 1 << 9,
                Deffend = 1 << 10,
                /// <summary>
                /// SwipeDown is 1025, the bits of Deffend and TapAnywhere together, and
                /// StumpingPreview 1026 is Deffend plus SetShotTypeGround; a mask test for Deffend
                /// matches both, and combining Deffend with TapAnywhere yields exactly SwipeDown.
                /// </summary>
                SwipeDown = Deffend | 1,
                StumpingPreview = Deffend | 2,
            };

            public enum WicketType
            {
                None,
                Bowled,
                LBW,
                Caught,
                Runout,
                Stumped,
            }

            public enum ChallengeType
            {
                None,
                CompleteOvers,
                CompleteOversOrThreeStars,
                ScoreRuns,
                ScoreBoundaries,
                ScoreRunsNoBoundaries,
                HoldToWicket,
                TakeWickets,
                RestrictScore,
                ScoreSixes,
                ScoreFours,
                Keeping,
                ScoreRunsNoWicket,
                PlayerScore,
                ScoreFoursAndSixes,
                PlayerWickets,
            }

            /// <summary>
            /// The value equals the stars earned, from NotCompleted 0 to Star_Three 3.
            /// </summary>
            public enum ChallengeStarType
            {
                NotCompleted,
                Star_One,
                Star_Two,
                Star_Three,
            }

            public enum ChallengeStatus
            {
                None,
                InProgress,
                Completed,
                Failed,
            }

            /// <summary>
            /// Matches Nation from None 0 to Afghanisthan 10 and diverges after that: 11 is Assam
            /// here but Custom in Nation, and Zimbabwe is 24 here against 36 there, so map between
            /// the two by name.
            /// </summary>
            public enum StoryModeNations
            {
                None,
                India,
                Pakistan,
                SouthAfrica,
                Australia,
                NewZealand,
                WestIndies,
                England,
                Bangladesh,
                SriLanka,
                Afghanisthan,
                Assam,
                Pune,
                Chennai,
                Bangaluru,
                Punjab,
                Bihar,
                Bengal,
                EastZone,
                Ranchi,
                Baroda,
                Hyderabad,
                Rajasthan,
                Mumbai,
                Zimbabwe,
                DelhiLions,
                GujaratTigers,
                KolkataRiders,
                BangaloreChallengers
            }

            public enum StoreITemType
            {
                None,

                MAINSTORE, //main sections of store 
                BAT,
                BALL,
                COINS,
                PACKS,
                MODE,
                SPECIALSHOTS,
                TOURNAMENTS,
                REVIVES,
                OTHERS,

            }
            public enum MMMode //mainMenu mode
            {
                Story, Keeping, BikeMode, Cricket
            }

            /// <summary>
            /// None is declared as an alias of RightArmMediumPace, both 0, so a check for None is
            /// also true for that style, an unassigned field reads as it, and ToString on 0 may
            /// return either name.
            /// </summary>
            public enum BowlingStyle
            {
                RightArmMediumPace,
                LeftArmMediumPace,
                RightArmPace,
                LeftArmPace,
                RightArmOffSpin,
                RightArmLegSpin,
                LeftArmOffSpin,
                LeftArmLegSpin,
                None = RightArmMediumPace,
            }

            /// <summary>
            /// NONE is -1, so the default 0 of an unassigned field is OFF, not NONE.
            /// </summary>
            public enum BallDirection
            {
                NONE = -1,
                OFF,
                STRAIGHT,
                LEG,
                WIDE
            }

            /// <summary>
            /// The markers sit below zero, NONE -2 and HEIGHT_WIDE -1, while the three lengths run
            /// 0 to 2 from short to full, so value &gt;= 0 holds exactly for those three.
            /// </summary>
            public enum BallLength
            {
                NONE = -2,
                HEIGHT_WIDE = -1,
                SHORT_LENGTH,
                GOOD_LENGTH,
                FULL_LENGTH
            }

            /// <summary>
            /// Values follow declaration order, Default 0 to TutorialComplete 10; a state inserted
            /// before TutorialComplete raises its value.
            /// </summary>
            public enum TutorialStates
            {
                Default,
                ShotTypeTutorial,
                BatsManMovementTutorial,
                BattingTimingMeterTutorial,
                DeffenceTutorial,
                PlayShot,
                RunTutorial,
                BowlingTutorial,
                TrailABall,
                Stumping,
                TutorialComplete
            }

            public enum TutorialStatus
            {
                None,
                InProgress,
                Finished
            }

            /// <summary>
            /// MAX is 3, one past Bowling, and keeps equalling the count of real types only while
            /// new members go before it.
            /// </summary>
            public enum TutorialType
            {
                BattingSwipe,
                BattingTap,
                Bowling,
                MAX
            }

            public enum cameraRadius
            {
                none,
                innerRadius,
                MiddleRadius,
                OuterRadius
            }

            /// <summary>
            /// Day 0, Cloudy 1, Night 2 matches the Ralvozo_3 scene order but not Ralvozo_1 or 2:
            /// Stadium_Ralvozo_1_Day 21 plus Cloudy 1 gives 22, which is the Night scene.
            /// </summary>
            public enum ClimateType
            {
                Day,
                Cloudy,
                Night,
            }

            /// <summary>
            /// Bats take 0 to 22 (ClassicBat 0, GolfBat2 22), balls 23 to 31 (ClassicBall 23,
            /// PlasticBall 31) and packs and modes 32 to 36, so adding a bat inside the bat block
            /// moves every ball and pack up by one.
            /// </summary>
            public enum storeitems
            {
                None = -1, // added -1 so that the main store list enum will be overlapped when we have multiple list of storeItem section types
                ClassicBat, AdvancedBat1, AdvancedBat2, Probat, Hockeystick, MongooseBat, BaseballBat,
                Fatbat, StoneAgeBat, GolfBat,

                ClassicBat2,
                AdvancedBat3,
                AdvancedBat4,
                Probat2,
                Hockeystick2,
                MongooseBat2,
                BaseballBat2,
                BaseballBat3,
                BaseballBat4,
                BaseballBat5,
                Fatbat2,
                StoneAgeBat2,
                GolfBat2,

                ClassicBall,
                AdvancedBall1,
                AdvancedBall2,
                Proball1,
                Proball2,
                CrazyBall1,
                CrazyBall2,
                CorkBall,
                PlasticBall,

                TitanPack,
                GoldenPack,
                CustomTeamPack,
                TimerMode,
                QuickPlay
            }

            public enum CameraView
            {
                Front,
                Back,
            }

            public enum RewardType
            {
                Login,
                Sharing,
                Invite,
                WinTestMatches,
                OversBowled,
                WicketsTaken,
                RunsScored,
                WinsCount,
                HalfCenturies,
                Centuries,
                FoursCount,
                SixesCount,
            }

            public enum RewardBonusType
            {
                Coins,
                XP,
            }

            public enum DataType
            {
                None,
                PlayerUIDs,
                PlayerProperties,
                BatProperties,
                BallProperties,
                TeamInfo,
                StoreInfo,
                AchivementsData,
                LeaderBoardsData,
                DailyRewardsData,
                PlayersChallengeMode,
                PlayersChallengeMode_Countries,
                DominatorModeCategory,
                DominatorModeChallenges,
                IPLChallenges,
                SuperSixesChallenges
            }

            /// <summary>
            /// Story, series and super sixes modes each have one member for finishing a challenge
            /// and another for finishing the whole mode, and tournaments split match, knockout and
            /// full completion, so each outcome is reported with its own member.
            /// </summary>
            public enum GameCompleteType
            {
                None,
                ExhibitionMatchComplete,
                TournamentMatchComplete,
                TournamentKnockOut,
                TournamentComplete,
                TimerModeComplete,
                StoryModeChallengeCompleted,
                StoryModeCompleted,
                ChallengeCompleted,
                TestMatchComplete,
                DailyChallengeCompleted,
                MultiplayerModeCompleted,
                SeriesModeChallengeCompleted,
                SeriesModeCompleted,
                SuperSixesChallengeCompleted,
                SuperSixesCompleted,
            }

            public enum LoadingTipType
            {
                Exhibition,
                Tournament,
                Multiplayer,
                BattingChallenge,
                BowlingChallenge,
                Common,
                Keeper,
                Bike,
            }
            /// <summary>
            /// None 0 and Default 1 are separate, so an unassigned field is not the Default state.
            /// </summary>
            public enum BowlingStates
            {
                None,
                Default,
                BowlingSideSelection,
                DirectionSelection,
                MarkerPlacement,
                BowlingMeterInput
            }

            public enum BowlingMode
            {
                None,
                Swipe,
                AI
            }
            public enum MultiplayerChallengeType
            {
                Batting,
                Bowling,
            }

            /// <summary>
            /// TwoHanded is 0, so an unassigned field gives the two-handed layout.
            /// </summary>
            public enum BattingHUDArrangement
            {
                TwoHanded, RightHanded, LeftHanded
            }

            public enum ButtonSounds
            {
                _buttonClick,
                ClaimRewards,
            }

            /// <summary>
            /// From Custom 11 onward no member shares its number with StoryModeNations;
            /// Generic_Player, last at 37, is the highest value.
            /// </summary>
            public enum Nation
            {
                None,
                India,
                Pakistan,
                SouthAfrica,
                Australia,
                NewZealand,
                WestIndies,
                England,
                Bangladesh,
                SriLanka,
                Afghanisthan,
                Custom,
                BangaloreChallengers,
                KolkataRiders,
                MumbaiBlasters,
                PuneSupergiant,
                PunjabXIKings,
                HyderabadSunrisers,
                DelhiLions,
                GujaratTigers,
                SydneySixes,
                BrisbaneChampion,
                MelbourneRiders,
                PerthBlasters,
                SydneyFighter,
                MelbourneChampions,
                AdelaideChallengers,
                HobartRiders,
                EightyAllStars,
                Sachin11,
                Dhoni11,
                Oman,
                HongKong,
                UnitedArabEmirates,
                RoyalRajasthan,
                ChennaiKings,
                Zimbabwe,
                Generic_Player,
            }

            /// <summary>
            /// Has only None, value 0, so a field of this type holds None unless another number is
            /// cast into it.
            /// </summary>
            public enum PlayerInputData
            {
                None,

            }
            #endregion
        }
    }
}
