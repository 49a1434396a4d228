/*
 * Wraps one WWW download at a time and reports its outcome through polled properties and the
 * OnRequestFinished callback. SendRequest starts a request and marks it as loading. Update then
 * polls it each frame, and on an error, an empty reply, completion or timeout it records the
 * result, disposes the request and invokes the callback once.
 */
using UnityEngine;

public class HttpRequest : MonoBehaviour
{
    public enum RequestError
    { 
        NONE,
        EMPTY_RESPONSE,
        TIMEOUT,
        OTHER,
    };

    /// <summary>
    /// This starts as an empty action, so invoking it does nothing until a caller assigns a
    /// handler.
    /// </summary>
    public System.Action OnRequestFinished = () => { };

    public bool p_loading { get; private set; }
    public RequestError p_error { get; private set; }
    public string p_errorMessage { get; private set; }
    public byte[] p_fileData { get; private set; }

    private float m_timeout;

    private WWW m_wwwRequest = null;

    private void Awake()
    {
        p_loading = false;
        p_errorMessage = null;
        p_fileData = null;
        p_error = RequestError.NONE;
    }

    private void Update()
    {
        if (m_wwwRequest != null)
        {
            // The timeout counts down in frame time and is checked only after the error and
            // completion tests, so a request that finishes in the same frame it expires still
            // counts as a success.
            m_timeout -= Time.deltaTime;

            if ( !string.IsNullOrEmpty(m_wwwRequest.error) ) 
            {
                p_errorMessage = m_wwwRequest.error;
                p_error = RequestError.OTHER;
                p_loading = false;

                m_wwwRequest.Dispose();
                m_wwwRequest = null;
                p_fileData = null;

                OnRequestFinished.Invoke();
            }
            else if ( m_wwwRequest.isDone && (m_wwwRequest.bytesDownloaded <= 0 || m_wwwRequest.text == null) ) 
            {
                p_errorMessage = "REQUEST EMPTY RESPONSE";
                p_loading = false;

                m_wwwRequest.Dispose();
                m_wwwRequest = null;
                p_fileData = null;
                p_error = RequestError.EMPTY_RESPONSE;

                OnRequestFinished.Invoke();
            }
            else if(m_wwwRequest.isDone) 
            {
                p_errorMessage = null;
                p_loading = false;

                try 
                {
                    p_fileData = m_wwwRequest.bytes;
                    p_error = RequestError.NONE;
                }
                catch (System.Exception ex ) 
                {
                    p_errorMessage = ex.Message;
                    p_error = RequestError.OTHER;
                }

                m_wwwRequest.Dispose();
                m_wwwRequest = null;
            
                OnRequestFinished.Invoke();
            }
            else if( m_timeout < 0f ) 
            {
                p_errorMessage = "REQUEST TIMEOUT";
                p_loading = false;
                p_fileData = null;
                p_error = RequestError.TIMEOUT;

                m_wwwRequest.Dispose();
                m_wwwRequest = null;

                OnRequestFinished.Invoke();
            }
        }
    }

    public void SendRequest( string url, float timeout, WWWForm form = null ) 
    {
        // The error state is reset here; a form turns the request into a POST, and without one it
        // is a GET.
        m_timeout = timeout;
        p_error = RequestError.NONE;
        p_errorMessage = null;

        if ( form != null ) 
        {
            m_wwwRequest = new WWW ( url , form );    
        }
        else 
        {
            m_wwwRequest = new WWW ( url );
        }
        p_loading = true;
    }
}
