/*
 * Exposes native iOS functions, bound through DllImport, as public instance methods that pass each
 * argument and result straight through. The class keeps no state of its own, so every call depends
 * only on the native side.
 */
using UnityEngine;
using System.Runtime.InteropServices;

public class GTMIOSProxy {

	/// <summary>
	/// The "__Internal" library name makes the runtime look these symbols up in code statically
	/// linked into the app, so each extern needs a native function with exactly this name and a
	/// matching signature.
	/// </summary>
	[DllImport("__Internal")]
	static extern void _Initialize(string containerId, double timeout, bool isDebug);

	[DllImport("__Internal")]
	static extern string _StringForKey(string key);

	[DllImport("__Internal")]
	static extern bool _BoolForKey(string key);

	[DllImport("__Internal")]
	static extern double _DoubleForKey(string key);

	[DllImport("__Internal")]
	static extern long _LongForKey(string key);

	[DllImport("__Internal")]
	static extern void _PushValueToDataLayer(string key, string value);

	[DllImport("__Internal")]
	static extern void _Refresh();

	[DllImport("__Internal")]
	static extern bool _IsDefault();

	[DllImport("__Internal")]
	static extern string _GetValueFromDataLayer(string key);

	[DllImport("__Internal")]
	static extern double _LastRefreshTime();

	public void Initialize(string contrainerId, double timeout, bool isDebug) {
		_Initialize(contrainerId, timeout, isDebug);
	}

	public string StringForKey(string key) {
		return _StringForKey(key);
	}

	public bool BoolForKey(string key) {
		return _BoolForKey(key);
	}

	public double DoubleForKey(string key) {
		return _DoubleForKey(key);
	}

	public long LongForKey(string key) {
		return _LongForKey(key);
	}

	public void PushValueToDataLayer(string key, string value) {
		_PushValueToDataLayer(key, value);
	}

	public void Refresh() {
		_Refresh();
	}

	public bool IsDefault() {
		return _IsDefault();
	}

	public string GetValueFromDataLayer(string key) {
		return _GetValueFromDataLayer(key);
	}

	public double LastRefreshTime() {
		return _LastRefreshTime();
	}
}
