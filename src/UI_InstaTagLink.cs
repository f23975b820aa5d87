/*
 * Opens a hashtag page in the Instagram Android app when it is installed, and otherwise opens the
 * same tag page in the browser.
 */
using UnityEngine;

public class UI_InstaTagLink : MonoBehaviour
{
    public void goInstgramTag()
    {
        if (AndroidUtil.IsAppInstalled("com.instagram.android"))
        {
            Application.OpenURL("instagram://tag?name=for_rest");
        }
        else
        {
            Application.OpenURL("https://www.instagram.com/explore/tags/for_rest");
        }
    }
}
