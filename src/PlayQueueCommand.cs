/*
 * Rate-limits platform game-service calls through a quota. Subclasses call QueueMethod, and every
 * 0.1 s unscaled a coroutine returns the quota of the oldest invoked command once 1.2 s have
 * passed. It then runs the command at the head of the queue only if its cost keeps the in-use
 * total below 5. Commands run strictly in FIFO order, so one that does not fit blocks all those
 * behind it. Each call goes to one of the abstract Q* methods that subclasses implement.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public abstract class PlayQueueCommand : MonoBehaviour
{
	/// <summary>
	/// The in-flight total must stay strictly below this. Example: with 3 in use, a cost-2 command
	/// (total 5) waits and a cost-1 command (total 4) runs, so at most 4 units are ever in use.
	/// </summary>
	private const int MAX_QUOTES_PER_SEC = 5;

	/// <summary>
	/// Quotes will reuse every X seconds.
	/// </summary>
	private const float REUSE_QUOTE_AFTER = 1.2f; //in seconds

	/// <summary>
	/// Every value needs an entry in m_quotesCost, because the dictionary indexer throws
	/// KeyNotFoundException for a missing key.
	/// </summary>
	protected enum CommandType
	{
		Login,
		ReportScore,
		UpdateRankings,
		ShowLeaderboards,
		ShowAchievements,
		AchievementIncrement,
		AchievementUnlock,
		AchievementReveal,
		LoadAchievements,
		UpdateRanking,
	}

	private struct MethodInfo
	{
		public CommandType m_type;
		/// <summary>
		/// Always holds three slots, and unused ones are null.
		/// </summary>
		public List<string> m_params;
	}

	private struct MethodInvokedInfo
	{
		public CommandType m_type;
		/// <summary>
		/// Unscaled time of invocation.
		/// </summary>
		public float m_invokeTime;
	}

	private readonly Dictionary<CommandType, int> m_quotesCost;
	private Queue<MethodInfo> m_methodQueued;

	/// <summary>
	/// One command is enough to mark invoked data as valid,
	/// no need to be 100% exact.
	/// </summary>
	private Queue<MethodInvokedInfo> m_invokedInfo;

	/// <summary>
	/// The sum of the costs of the entries still in m_invokedInfo. It goes up on dispatch and down
	/// when CheckQuotes releases an entry.
	/// </summary>
	private int m_usingQuotes;

	protected PlayQueueCommand()
	{
		m_quotesCost = new Dictionary<CommandType, int> ();
		m_quotesCost.Add (CommandType.Login, 1);
		m_quotesCost.Add (CommandType.ReportScore, 2);
		m_quotesCost.Add (CommandType.UpdateRankings, 1);
		m_quotesCost.Add (CommandType.ShowLeaderboards, 1);
		m_quotesCost.Add (CommandType.ShowAchievements, 1);
		m_quotesCost.Add (CommandType.AchievementIncrement, 2);
		m_quotesCost.Add (CommandType.AchievementUnlock, 2);
		m_quotesCost.Add (CommandType.AchievementReveal, 2);
		m_quotesCost.Add (CommandType.LoadAchievements, 1);
		m_quotesCost.Add (CommandType.UpdateRanking, 1);

	}

	private void Awake()
	{
		// QueueMethod enqueues into these, so it must not be called before Awake has run.
		m_methodQueued = new Queue<MethodInfo> ();
		m_invokedInfo = new Queue<MethodInvokedInfo> ();
	}

	private IEnumerator PlaySevicesUpdate ()
	{
		while (true) {
			CheckQuotes ();

			if (m_methodQueued.Count > 0) {
				CallMethodFromQueue ();
			}

			// Each tick releases at most one entry and dispatches at most one command.
			yield return new WaitForSeconds (0.1f);
		}
	}

	/// <summary>
	/// Unity stops this coroutine when the GameObject is deactivated, so it starts again on each
	/// enable, and queued commands wait only while the object is inactive.
	/// </summary>
	protected void OnEnable ()
	{
		StartCoroutine (PlaySevicesUpdate ());
	}

	protected void OnDisable ()
	{
	}

	private void CheckQuotes ()
	{
		// Entries are enqueued in time order, so checking only the head is enough. Example:
		// commands run at 0.00 s and 0.05 s free their cost on the first ticks after 1.20 s and
		// 1.25 s, one per tick.
		if (m_invokedInfo.Count > 0) {
			MethodInvokedInfo method = m_invokedInfo.Peek ();
			if (Time.unscaledTime > method.m_invokeTime + REUSE_QUOTE_AFTER) {
				m_invokedInfo.Dequeue ();
				m_usingQuotes -= m_quotesCost [method.m_type];
			}
		}
	}

	private void CallMethodFromQueue ()
	{
		MethodInfo info = m_methodQueued.Peek ();
		// The head is only peeked, so a command that does not fit stays first and is retried on
		// the next tick.
		if (m_usingQuotes + m_quotesCost [info.m_type] < MAX_QUOTES_PER_SEC) {
			//OK to do commnad
			m_methodQueued.Dequeue ();
			m_usingQuotes += m_quotesCost [info.m_type];
			// The cost is charged now and refunded by CheckQuotes after REUSE_QUOTE_AFTER, so it
			// is held whether or not the call succeeds.
			m_invokedInfo.Enqueue (new MethodInvokedInfo () {
				m_type = info.m_type,
				m_invokeTime = Time.unscaledTime
			});
			Debug.Log ("Invoked " + info.m_type + " on time " + Time.unscaledTime);
			switch (info.m_type) {
			case CommandType.Login: 
				QConnect ();
				break;
			case CommandType.ReportScore:
				// Numbers travel as strings and are parsed here. A bad value throws after the
				// command is dequeued and charged, and an unhandled exception ends the coroutine
				// until the next OnEnable.
				QSubmitScore(info.m_params[0], long.Parse(info.m_params[1]));
				break;
			case CommandType.ShowLeaderboards:
				// A null first parameter selects the all-leaderboards screen, and any id opens
				// that single board.
				if(info.m_params[0] == null) {
					QShowLeaderboardsUI ();
				}else {
					QShowLeaderboard (info.m_params[0]);
				}
				break;
			case CommandType.UpdateRankings:
				QUpdateRankings();
				break;
			case CommandType.ShowAchievements:
				QShowAchievements();
				break;
			case CommandType.AchievementIncrement:
				QAchievementIncrement(info.m_params[0], int.Parse(info.m_params[1]));
				break;
			case CommandType.AchievementReveal:
				QAchievementReveal(info.m_params[0]);
				break;
			case CommandType.AchievementUnlock:
				QAchievementUnlock(info.m_params[0]);
				break;
			case CommandType.LoadAchievements:
				QLoadAchievements();
				break;
			case CommandType.UpdateRanking:
				QUpdateRanking(info.m_params[0]);
				break;
			}
		}
	}

	/// <summary>
	/// Callers pass numeric arguments as strings, e.g. a score as its ToString() and the step count
	/// as an int string, matching the parses in CallMethodFromQueue.
	/// </summary>
	protected void QueueMethod (CommandType command, string param1 = null,
		string param2 = null, string param3 = null)
	{
		m_methodQueued.Enqueue (new MethodInfo () {
			m_type = command,
			m_params = new List<string> () {param1, param2, param3}
		});
	}

	/// <summary>
	/// These hooks are called only from CallMethodFromQueue, one per dispatched command.
	/// </summary>
	protected abstract void QConnect ();
	protected abstract void QSubmitScore (string leaderboardId, long scores);
	protected abstract void QShowLeaderboard (string leaderboardId);
	protected abstract void QShowLeaderboardsUI ();
	protected abstract void QUpdateRankings ();
	protected abstract void QShowAchievements ();
	protected abstract void QAchievementIncrement (string achievementId, int numSteps);
	protected abstract void QAchievementUnlock (string achievementId);
	protected abstract void QAchievementReveal (string achievementId);
	protected abstract void QLoadAchievements ();
	protected abstract void QUpdateRanking (string leaderboardId);
}
