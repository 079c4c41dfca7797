/*
 * Public handlers meant for UI button events, each writing one setting to the GameManager
 * singleton: the number of overs, the game mode, or a scene to load. The mode set here is read
 * later, for example by the loading screen when it picks tips.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Analytics;
using Privador;
using Privador.UI;
using Privador.GameConsts;
using Security;

namespace Privador.UI
{
	public class Button_Click: MonoBehaviour {

		public void SetDefaultTeam()
		{

		}

		public void NoOfOvers(int i)
		{
			SingleTon<GameManager>.Instance.numberOfOvers = i;
		}

		public void LoadScene()
		{
			// Random.value lies between 0 and 1, so Day and Night are each picked about half the
			// time.
			SingleTon<GameManager>.Instance.LoadLevel((UnityEngine.Random.value < 0.5f ) ? GameConsts.Enums.Scenes.Day : GameConsts.Enums.Scenes.Night);
		}

        public void LoadBeachScenes()
        {
            // Same even split between the day and night beach scenes.
            SingleTon<GameManager>.Instance.LoadLevel((UnityEngine.Random.value < 0.5f) ? GameConsts.Enums.Scenes.Beach : GameConsts.Enums.Scenes.BeachNight);
        }

        public void ChallengeMode()
        {
            SingleTon<GameManager>.Instance.GameMode = Enums.GameMode.Challenge;
		}

		public void TestMatchMode()
		{
			SingleTon<GameManager>.Instance.GameMode = Enums.GameMode.TestMatch;
		}

		public void ExhibitionMode()
		{
			SingleTon<GameManager>.Instance.GameMode = Enums.GameMode.Exibition;
		}

		public void TournamentMode()
		{
			SingleTon<GameManager>.Instance.GameMode = Enums.GameMode.Tournament;
		}

		public void DailyChallengeMode()
		{
			SingleTon<GameManager>.Instance.GameMode = Enums.GameMode.DailyChallenge;
		}
	}
}
