/*
 * Rewrites Android and iOS plugin configuration files in place by putting SDK keys into marked
 * lines. AndroidConfig and IOSConfig each build a path under Application.dataPath and pass it to
 * the matching read method. That method scans the file line by line and returns the whole text
 * with matching lines replaced. The caller then hands the text to saveFile, which overwrites the
 * same path. Reading must finish before saving, because saveFile truncates the file it writes.
 * AndroidConfig also writes the share texture as PNG bytes into the plugin's drawable-ldpi folder.
 */
using System.IO;
using System;
using UnityEngine;
public class SDKUtil
{
    #region static methods
    /**
     * 在安卓项目中配置AndroidManifest.xml
     */
    public static void AndroidConfig(Texture2D shareimg,string umengAppKey,string weixinAppId,string weixinAppSecret,string qqAppId,string qqAppSecret,string orientationStr)
    {
        string readPath = Application.dataPath + "/Plugins/Android/AndroidManifest.xml";
        // readAndroidFile runs first and closes its reader before saveFile's FileMode.Create
        // truncates the manifest, so the original text is never lost mid-read.
        saveFile(readPath,readAndroidFile(readPath,umengAppKey,weixinAppId,weixinAppSecret,qqAppId,qqAppSecret,orientationStr));

        // With a null texture the manifest is still rewritten; only the image step is skipped and
        // an error is logged.
        if (shareimg != null)
        {
            // EncodeToPNG needs the texture to be marked readable, which is what the error message
            // below asks for.
            byte[] buf = shareimg.EncodeToPNG();//将一张Texture保存为PNG
            string pngName = Application.dataPath + "/Plugins/Android/res/drawable-ldpi/shareimg.jpg";
            // FileMode.Create replaces any existing shareimg.jpg with the new bytes.
            BinaryWriter bw = new BinaryWriter(new FileStream(pngName, FileMode.Create));
            bw.Write(buf);
            bw.Flush();
            bw.Close();
            Debug.Log("commit succuss");
        }
        else
        {
            Debug.LogError("请先把要分享的图片设置成readable，然后拖到EasySDK的shareimg");
        }

    }

    public static void IOSConfig(string umengAppKey, string weixinAppId, string weixinAppSecret, string qqAppId, string qqAppSecret, string shareTitle, string shareUrl, string adsMogoKey)
    {
        string readPath = Application.dataPath + "/Plugins/iOS/MyParameters.h";
        saveFile(readPath, readIOSFile(readPath, umengAppKey, weixinAppId, weixinAppSecret, qqAppId, qqAppSecret, shareTitle, shareUrl, adsMogoKey));
    }

    /// <summary>
    /// Each test sees the line as left by earlier tests. A replaced line keeps its own key name, so
    /// tests for other keys do not match it. The replacement drops the line's original indentation
    /// and anything else it held. The umengAppKey and weixin values are written even when null or
    /// empty, since concatenating null gives an empty string.
    /// </summary>
    public static string readAndroidFile(string path,string umengAppKey,string weixinAppId,string weixinAppSecret,string qqAppId,string qqAppSecret,string orientationStr)
    {
        StreamReader sr = File.OpenText(path);
        string strOutput = string.Empty;
        string lstrInput = string.Empty;
        while ((lstrInput = sr.ReadLine()) != null)
        {

            if (lstrInput.Contains("UMENG_APPKEY")&&lstrInput.Contains("meta-data"))
            {
                lstrInput = "<meta-data android:name=\"UMENG_APPKEY\" android:value=\"" + umengAppKey + "\"/>";
            }
            if (lstrInput.Contains("weixinAppID") && lstrInput.Contains("meta-data"))
            {
                lstrInput = "<meta-data android:name=\"weixinAppID\" android:value=\"" + weixinAppId + "\"/>";
            }

            if (lstrInput.Contains("weixinAppSecret") && lstrInput.Contains("meta-data"))
            {
                lstrInput = "<meta-data android:name=\"weixinAppSecret\" android:value=\"" + weixinAppSecret + "\"/>";
            }
            // Unlike the three keys above, a null qqAppId or qqAppSecret leaves the original line
            // unchanged, while an empty string still replaces it.
            if (lstrInput.Contains("qqAppID") && lstrInput.Contains("meta-data") && qqAppId != null)
            {
                lstrInput = "<meta-data android:name=\"qqAppID\" android:value=\"" + qqAppId + "\"/>";
            }
            if (lstrInput.Contains("qqAppSecret") && lstrInput.Contains("meta-data") && qqAppSecret != null)
            {
                lstrInput = "<meta-data android:name=\"qqAppSecret\" android:value=\"" + qqAppSecret + "\"/>";
            }
            // The whole line becomes just the attribute. For example, "LandscapeLeft" or
            // "AutoRotation" become "landscape" and "PortraitUpsideDown" becomes "portrait". Other
            // values are written as given, and the rewritten orientationStr carries over to any
            // later matching line.
            if (lstrInput.Contains("android:screenOrientation"))
            {
                if (orientationStr.Contains("Landscape") || orientationStr.Contains("AutoRotation"))
                {
                    orientationStr = "landscape";
                }

                // Checked after the landscape test, so a value containing both "Landscape" and
                // "Portrait" ends up as "portrait".
                if (orientationStr.Contains("Portrait"))
                {
                    orientationStr = "portrait";
                }
                lstrInput = "android:screenOrientation=\"" + orientationStr + "\"";
            }
		
            // ReadLine strips line endings, so each line is re-ended with "\n". The output always
            // ends with a newline, and CRLF input comes back as LF.
            lstrInput = lstrInput + "\n";
            strOutput = strOutput + lstrInput;
        }
        sr.Close();
        sr.Dispose();
        return strOutput;
    }

    /// <summary>
    /// Lines are matched by the pointer form "*name" of the NSString declarations. A key is
    /// substituted only when its argument is non-null and non-empty, so passing an empty string
    /// keeps the value already in the header.
    /// </summary>
    public static string readIOSFile(string path, string umengAppKey, string weixinAppId, string weixinAppSecret, string qqAppId, string qqAppSecret, string shareTitle, string shareUrl, string adsMogoKey)
    {
        string strOutput = string.Empty;
        StreamReader sr = File.OpenText(path);
        string lstrInput = string.Empty;
        while ((lstrInput = sr.ReadLine()) != null)
        {
            if (lstrInput.Contains("*umengAppKey") && umengAppKey != null && umengAppKey != string.Empty)
            {
                lstrInput = "NSString *umengAppKey = @\"" + umengAppKey + "\";";
            }
            if (lstrInput.Contains("*weixinAppId") && weixinAppId != null && weixinAppId != string.Empty)
            {
                lstrInput = "NSString *weixinAppId = @\"" + weixinAppId + "\";";
            }

            if (lstrInput.Contains("*weixinAppSecret") && weixinAppSecret != null && weixinAppSecret != string.Empty)
            {
                lstrInput = "NSString *weixinAppSecret = @\"" + weixinAppSecret + "\";";
            }
            if (lstrInput.Contains("*qqAppId") && qqAppId != null && qqAppId != string.Empty)
            {
                lstrInput = "NSString *qqAppId = @\"" + qqAppId + "\";";
            }
            if ((lstrInput.Contains("*qqAppSecret")) && qqAppSecret != null && qqAppSecret != string.Empty)
            {
                lstrInput = "NSString *qqAppSecret = @\"" + qqAppSecret + "\";";
            }

            if (lstrInput.Contains("*shareTitle") && shareTitle != null && shareTitle != string.Empty)
            {
                lstrInput = "NSString *shareTitle = @\"" + shareTitle + "\";";
            }
            if (lstrInput.Contains("*shareUrl") && shareUrl != null && shareUrl != string.Empty)
            {
                lstrInput = "NSString *shareUrl = @\"" + shareUrl + "\";";
            }
            // The match text spells "adsMogokey" with a lowercase k, so the header line must use
            // exactly that spelling to be replaced.
            if (lstrInput.Contains("*adsMogokey") && adsMogoKey != null && adsMogoKey != string.Empty)
            {
                lstrInput = "NSString *adsMogokey = @\"" + adsMogoKey + "\";";
            }

            lstrInput = lstrInput + "\n";
            strOutput = strOutput + lstrInput;
        }
        sr.Close();
        sr.Dispose();
        return strOutput;
    }

    /// <summary>
    /// FileMode.Create creates or truncates the file. The StreamWriter encodes as UTF-8 by default,
    /// and closing it also closes the FileStream.
    /// </summary>
    public static void saveFile(string path, string text)
    {
        FileStream stream = new FileStream(path, FileMode.Create, FileAccess.Write);
        StreamWriter writer = new StreamWriter(stream);
        writer.Write(text);
        writer.Flush();
        writer.Close();
    }
    #endregion

}
