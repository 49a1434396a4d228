/*
 * Works out whether the current country is in the configured list and reports the result through
 * OnCountryLoaded. Start issues a geolocation request, and Update polls it for up to TIMEOUT
 * seconds. A successful response saves the country code to PlayerPrefs and checks it. An error, an
 * empty response or a timeout checks the country last saved instead. In every case the component
 * then destroys itself.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;
using SimpleJSON;

public class UrlCountryChecker : MonoBehaviour {
	
	/// <summary>
	/// The empty default delegate lets OnCountryLoaded be invoked with no subscribers without
	/// throwing.
	/// </summary>
	public Action<bool> OnCountryLoaded = (a) => {};

    private const string URL = "http://freegeoip.net/json/";
    public bool p_loading {get; private set;}
	private const float TIMEOUT = 4f;
	private WWW www;
	private float time;

    public List<string> countries {
        get {
            return GetCountriesFromGTM();
        }
    }

	private string country = string.Empty;

    void Awake()
    {
        p_loading = false;
    }

    void Start()
    {
        DoRequest();
    }

    void OnWWWLoaded(string text)
    {
        var N = JSON.Parse(text);

        var countryCode = N["country_code"];
        country = countryCode.Value;

		PlayerPrefs.SetString("Country", country);

		// "ALL" enables every country; otherwise the code needs an exact, case-sensitive match.
		// For example, list "US,GB" with code "GB" gives true.
		bool isEnabled = countries.Contains("ALL") || countries.Find(item => item == country) != null;
		OnCountryLoaded(isEnabled);
    }

	void OnCountryFromPrefs () {
		string country = string.Empty;
		if (PlayerPrefs.HasKey ("Country")) {
			country = PlayerPrefs.GetString ("Country", country);
		}

		bool isEnabled = countries.Contains("ALL") || countries.Find(item => item == country) != null;
		OnCountryLoaded(isEnabled);
	}

    public void DoRequest()
    {
		// Only warns. A second call disposes and replaces the pending request and restarts the
		// timeout.
		if (p_loading)
        {
            Debug.LogWarning("Already loading the result");
            www.Dispose();
        }

		www = new WWW (URL);
		time = 0;
        p_loading = true;
    }

	void Update(){
		// The timer check comes first, so a request still pending after TIMEOUT seconds falls to
		// the else branch, which disposes it and uses the saved country.
		if (time < TIMEOUT && p_loading && www != null) { 
			if (www != null && !String.IsNullOrEmpty (www.error)) {
				Debug.Log (www.error);
                p_loading = false;
				www = null;
				OnCountryFromPrefs ();
				Destroy(this);
			} else if (www != null && www.isDone && www.bytesDownloaded <= 0) {
                p_loading = false;
				www = null;
				OnCountryFromPrefs ();
				Destroy(this);
			} else if (www != null && www.isDone) {
				OnWWWLoaded (www.text);
                p_loading = false;
				www = null;
				Destroy(this);
			}
			time += Time.deltaTime;
		} else {
			p_loading = false;
			if (www != null) {
				www.Dispose();
			}
			www = null;
			OnCountryFromPrefs ();
			Destroy(this);
		}
	}

	List<string> GetCountriesFromGTM(){
		string config = Parameters.interactiveAdCountries;
		var result = new List<string>();
		// Entries are split on commas without trimming, so spaces around a code remain part of it;
		// the list is rebuilt on every access to countries.
		var split = config.Split (new char[]{ ',' });
		if (split != null && split.Length > 0) {
			result.AddRange (split);
		}
		return result;
	}
}
