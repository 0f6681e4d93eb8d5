/*
 * Fades the screen in from black and shows a footer with the version. It also asks a web service
 * for the current version. Start begins the fade coroutine and the request together. When the
 * reply is newer than GameManager.version, Start sets download and ver, which OnGUI reads every
 * frame to add a download button. OnGUI draws these buttons only while no scores, instructions or
 * options panel is open. It always draws the black overlay while fader is above zero.
 */
using UnityEngine;
using UnityScript.Lang;
using System.Collections;

[System.Serializable]
public class versionGUI : MonoBehaviour
{
    
    /// <summary>
    /// Becomes true only after Start finds a newer version.
    /// </summary>
    private bool download = false;
    /// <summary>
    /// Alpha of the full-screen black overlay, where 1 is fully black. It starts at 1 so the first
    /// frames stay covered until doFader runs.
    /// </summary>
    private float fader = 1.0f;

    private string ver = "";

    public IEnumerator Start()
    {
        WWW versionRequest = new WWW("http://games.quamelin.example/checkversion.asp?game=2");

        StartCoroutine(doFader("IN"));
        yield return versionRequest;
        // A network error or the "N/A" reply leaves download false, so no button appears.
        if (versionRequest.error == null && versionRequest.data != "N/A")
        {
            string[] currentVer = versionRequest.data.Split('.');
            string[] myVer = GameManager.version.Split('.');
            
            if (myVer.Length == 3)
            {
                // Parts are compared as integers from major down. For example, server 1.3.0
                // against local 1.2.5 has equal majors, then 3 > 2 on the minor part, so the
                // second branch sets download.
                if (UnityBuiltins.parseInt(currentVer[0]) > UnityBuiltins.parseInt(myVer[0]))
                {
                    download = true;
                    ver = versionRequest.data;
                }
                else if (UnityBuiltins.parseInt(currentVer[0]) == UnityBuiltins.parseInt(myVer[0]) && UnityBuiltins.parseInt(currentVer[1]) > UnityBuiltins.parseInt(myVer[1]))
                {
                    download = true;
                    ver = versionRequest.data;
                }
                else if (myVer.Length <= currentVer.Length && UnityBuiltins.parseInt(currentVer[0]) == UnityBuiltins.parseInt(myVer[0]) && UnityBuiltins.parseInt(currentVer[1]) == UnityBuiltins.parseInt(myVer[1]) && UnityBuiltins.parseInt(currentVer[2]) > UnityBuiltins.parseInt(myVer[2]))
                {
                    download = true;
                    ver = versionRequest.data;
                }
            }
            else if (myVer.Length == 2)
            {
                if (UnityBuiltins.parseInt(currentVer[0]) > UnityBuiltins.parseInt(myVer[0]))
                {
                    download = true;
                    ver = versionRequest.data;
                }
                else if (UnityBuiltins.parseInt(currentVer[0]) == UnityBuiltins.parseInt(myVer[0]) &&  UnityBuiltins.parseInt(currentVer[1]) > UnityBuiltins.parseInt(myVer[1]))
                {
                    download = true;
                    ver = versionRequest.data;
                }
            }
        }   
        
        // Runs after the reply whatever its outcome.
        GameManager.scores_saved = true;
    }

    public void OnGUI() 
    {
        GUI.skin = GameManager.instance.mySkin;
        GUI.depth = 0;
    
        if (!GameManager.show_scores && !GameManager.show_instructions && !GameManager.show_gameoptions && !GameManager.show_globalscores)
        {
            if (download)
            {
                if (GUI.Button(new Rect(Screen.width/2-150,Screen.height-40,300,20),"New version (v" + ver + ") - Click to download", "title"))
                {
                    // While opt_gameoptions is set, a click on the button does nothing.
                    if (!GameManager.opt_gameoptions)
                    {
                        if (GameManager.DEMO)
                            Application.OpenURL("http://games.quamelin.example/stuntmania.aspx");
                        else
                            Application.OpenURL("http://games.quamelin.example/login.aspx");
                    }
                }
            }
            if (GameManager.DEMO)
            {
                if (GUI.Button(new Rect(0,Screen.height-20,Screen.width,20),"StuntMANIA Demo v" + GameManager.version + " - 2010 Quamelin Games. Click here to buy the full version.","title"))
                {
                    Application.OpenURL("http://games.quamelin.example/stuntmania.aspx");
                }               
            }
            else
            {
                GUI.Label(new Rect(Screen.width/2-150,Screen.height-20,300,20),"StuntMANIA v" + GameManager.version + " - 2010 Quamelin Games", "title");               
            }
        }
        
    
        // Drawn after the footer so it covers it. GUI.color keeps this alpha for the rest of the
        // call.
        if (fader > 0.0f)
        {
            Color myGUI = GUI.color;
            myGUI.a = fader;
            GUI.color = myGUI;
            
            GUI.Box(new Rect(0,0,Screen.width,Screen.height),"","black");
        }       
    }
    
    public IEnumerator doFader(string dir) 
    {
        if (dir == "IN")
        {
            fader = 1.0f;
            while (fader > 0.0f) 
            {
                // At 2 per second the fade lasts about half a second. The last step can overshoot
                // below 0, which the assignment after the loop corrects.
                fader = fader - Time.deltaTime * 2;
                yield return null;
            }
            fader = 0.0f;
        }
        else if (dir == "OUT")
        {
            fader = 0.0f;        
            while (fader < 1.0f) 
            {
                fader = fader + Time.deltaTime * 2;
                yield return null;
            }
            fader = 1.0f;
        }   
    }
}
