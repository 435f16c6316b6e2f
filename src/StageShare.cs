/*
 * Captures the main camera at 800 pixels wide, saves the image as a timestamped PNG under the
 * persistent data path, and on device hands it to an Android ACTION_SEND intent with the score
 * text, link text and subject. Both public share methods only start the coroutine, and
 * isProcessing blocks a second share while one is running. In the editor the file is written but
 * no intent is sent.
 */
using UnityEngine;
using System.Collections;

using System;
using System.IO;

public class StageShare : MonoBehaviour {
    bool isProcessing;

    public string shareText = "I got {0} on #DrawACircle !";
    string gameLink = "Download the game on play store at \nhttps://play.google.com/store/apps/details?id=com.example.drawacircle";
    string subject = "Draw A Circle The Cool Game";

    public Texture2D TwitterShareTexture {
        get {
            Camera cam = Camera.main;

            int resWidth = 800;
            // Height follows the camera aspect; at 16:9 it is 450.
            int resHeight = (int)(resWidth / cam.aspect);

            RenderTexture rt = new RenderTexture(resWidth, resHeight, 24);
            // Renders one frame into a temporary render texture and reads it back; the camera
            // target and active texture are then reset so rendering returns to the screen.
            cam.targetTexture = rt;
            Texture2D screenShot = new Texture2D(resWidth, resHeight, TextureFormat.RGB24, false);
            cam.Render();
            RenderTexture.active = rt;
            screenShot.ReadPixels(new Rect(0, 0, resWidth, resHeight), 0, 0);
            cam.targetTexture = null;
            RenderTexture.active = null;
            Destroy(rt);
            return screenShot;
        }
    }

    public void ShareTwitter() {
        shareImage();
    }

    public void shareImage() {
        if (!isProcessing) {
            StartCoroutine(ShareScreenshot());
        }
    }

    IEnumerator ShareScreenshot() {
        isProcessing = true;

        yield return new WaitForEndOfFrame();

        byte[] dataToSave = TwitterShareTexture.EncodeToPNG();

        string destination = System.IO.Path.Combine(Application.persistentDataPath,
                                 System.DateTime.Now.ToString("yyyy-MM-dd-HHmmss") + ".png");
        Debug.Log(destination);

        System.IO.File.WriteAllBytes(destination, dataToSave);

        if (!Application.isEditor) {
            AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
            AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
            intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));

            AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri");
            AndroidJavaObject uriObject = uriClass.CallStatic<AndroidJavaObject>("parse", "file://" + destination);
            intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_STREAM"), uriObject);
            // The score fills the {0} slot of shareText, and the link text is appended after it.
            intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), string.Format(shareText, (float)Stage.Main.TheScore.CurrentScore) + gameLink);
            intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_SUBJECT"), subject);
            intentObject.Call<AndroidJavaObject>("setType", "image/jpeg");
            AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
            currentActivity.Call("startActivity", intentObject);
        }

        isProcessing = false;
    }
}
