/*
 * Abstract component base requiring subclasses to answer two boolean readiness queries.
 */
using UnityEngine;

abstract public class IsReadyAble : MonoBehaviour {
	public abstract bool IsReady();
	public abstract bool CouldBeShow();
}
