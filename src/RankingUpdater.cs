/*
 * Each frame shows the stored distance rank for the selected world as a short ordinal, hiding it
 * unless the ranking service is authenticated and the rank is above zero.
 */
using UnityEngine;
using UnityEngine.UI;

public class RankingUpdater : MonoBehaviour {
	public GameObject holder;
	public Text text;
	public WorldNamer worldNamer;

	// Update is called once per frame
	void Update () 
	{
		int place 	= PlayerPrefsAdapter.GetWorldDistanceRank(GameManager.SelectedWorldID);

		holder.SetActive(Singleton<RankingCloudAdapter>.Instance.p_rankingInstance.p_IsAuthenticated && place > 0);

		text.text	= PlaceInRanking(place);

		worldNamer.SetString(GameManager.SelectedWorldID);
	}

	public static string PlaceInRanking(int score){
		
		string name						= string.Empty;
		double conversion				= score;

		#region NAMING RANKING
		// Numbers whose last two digits are 10 to 20 fall through to "th"; 21 gives "21st" and 112
		// gives "112th".
		if (score%10==1 && (score%100 < 10 || score%100 > 20)) { 
			name						= "st";
		}

		else if (score%10==2 && (score%100 < 10 || score%100 > 20)) {
			name						= "nd";
		}

		else if (score%10==3 && (score%100 < 10 || score%100 > 20)) {
			name						= "rd";
		}

		else
			name						= "th";
		#endregion

		// From 10000 up the value is shown in thousands or millions, so 12345 becomes "12.3k+" and
		// 1500000 becomes "1.5M+".
		if (score >= 10000 && score < 1000000) {
			name						= "k+";
			conversion					/= 1000;
		}

		else if (score >= 1000000) {
			name						= "M+";
			conversion					/= 1000000;
		}

		return string.Format ("{0:#,###.#}", conversion) + name;
	}
}
