/*
 * On each enable, switches itself off unless the ranking service reports authentication.
 */
using UnityEngine;

public class RankingDeactivator : MonoBehaviour {

	void OnEnable(){
		gameObject.SetActive(Singleton<RankingCloudAdapter>.Instance.p_rankingInstance.p_IsAuthenticated);
	}
}
