/*
 * Tests internet access with a blocking HTTP request to testURL, counting only a 200 OK response
 * as connected. Every outcome hides the checkInternetScreen on TG_StaticVars.
 */
using System.Net;
using UnityEngine;

public class TG_TestConnection : MonoBehaviour
{
    public static TG_TestConnection instance;
    public string testURL = "http://google.com";
    void Awake()
    {
        if (instance != null)
        {
            // Destroys the previous instance's component, not its GameObject, before this one
            // takes over.
            Destroy(instance);
        }
        instance = this;
    }
    public bool IsConnectedToInternet()
    {
        return CheckConnection(testURL);

    }
    public bool CheckConnection(string URL)
    {
        try
        {
            HttpWebRequest webRequest = (HttpWebRequest)WebRequest.Create(URL);
            // The timeout is 5000 ms, so the caller can stall for up to five seconds. GetResponse
            // throws on a timeout, a DNS failure or an error status, and all of these end in the
            // catch.
            webRequest.Timeout = 5000;
            webRequest.Credentials = CredentialCache.DefaultNetworkCredentials;
            HttpWebResponse response = (HttpWebResponse)webRequest.GetResponse();
            HttpStatusCode status = response.StatusCode;
            response.Close();

            if (status == HttpStatusCode.OK)
            {
                TG_StaticVars.instance.checkInternetScreen.SetActive(false);
                return true;
            }
            else
            {
                TG_StaticVars.instance.checkInternetScreen.SetActive(false);
                return false;
            }
        }
        catch
        {
            TG_StaticVars.instance.checkInternetScreen.SetActive(false);
            return false;
        }
    }
}
