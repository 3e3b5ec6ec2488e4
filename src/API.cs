using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class API : MonoBehaviour
{
    private static API Instance;

    //振动马达
    public enum EVibratorStyle
    {
        light,
        medium,
        heavy,
        soft,
        rigid
    }
    public static void setVibrator(EVibratorStyle style, string androidShakeWave, float androidShakeTime, float intensity = 1)
    {
        if (Engine.setting.shake)
        {
#if HAZY_OPEN && (UNITY_IPHONE || UNITY_IOS)
            HazyPlugin.VibratorLight(style);
#endif

#if UNITY_ANDROID && !HAZY_OPEN && !UNITY_EDITOR
            using (AndroidJavaClass cls_UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using (AndroidJavaObject obj_Activity = cls_UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    if (androidShakeWave.Equals(""))
                    {
                        obj_Activity.Call("VibratorCommon", (long) (androidShakeTime*1000), -1, 4);
                    }
                    else
                    {
                        string[] strCopy = androidShakeWave.Split(',');
                        long[] mVibratePattern = new long[strCopy.Length];
                        int[] mAmplitudes = new int[strCopy.Length];
                        for (int i = 0; i < strCopy.Length; i++)
                        {
                            mVibratePattern[i] = long.Parse(strCopy[i]);
                            mAmplitudes[i] = 255;
                        }
                        obj_Activity.Call("VibratorWave", mVibratePattern, mAmplitudes, -1, 4);
                    }
                }
            }
#endif
        }
    }

    private void Awake()
    {
        Instance = this;
        DontDestroyOnLoad(gameObject);
    }

    private IEnumerator LoopSound(EVibratorStyle style, float time, float timeSpan, float intensity, string androidShakeWave, float androidSubtime)
    {
        //循环的时间
        float timeElapsed = 0;
        while (timeElapsed < time)
        {
            setVibrator(style, androidShakeWave, androidSubtime, intensity);
            //暂停时设备间隔
            float lastTime = Time.unscaledTime;
            yield return new WaitForSeconds(timeSpan);
            timeElapsed += (Time.unscaledTime - lastTime);

        }
    }

    public static void setVibrator(EVibratorStyle style, float time, float timeSpan, float intensity, string androidShakeWave, float androidSubtime)
    {
        if (Engine.setting.shake)
        {
            Instance.StartCoroutine(Instance.LoopSound(style, time, timeSpan, intensity, androidShakeWave, androidSubtime));
        }
    }

    public static void AndroidVibratorWave(long[] mVibratePattern, int[] mAmplitudes, int repeat, int usage)
    {
        if (Engine.setting.shake)
        {
#if UNITY_ANDROID && !HAZY_OPEN && !UNITY_EDITOR
            using (AndroidJavaClass cls_UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using (AndroidJavaObject obj_Activity = cls_UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    obj_Activity.Call("VibratorWave", mVibratePattern, mAmplitudes, repeat, usage);//-1 振动一次，一直震动，把重复的都过滤掉;0振动一次,42 手机点击虚拟键振;33游戏内振
                }
            }
#endif
        }
    }
    public static void AndroidVibratorCommon(long millis, int mAmplitude, int usage)
    {
        if (Engine.setting.shake)
        {
#if UNITY_ANDROID && !HAZY_OPEN && !UNITY_EDITOR
            using (AndroidJavaClass cls_UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using (AndroidJavaObject obj_Activity = cls_UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    obj_Activity.Call("VibratorCommon", millis, mAmplitude, usage);
                }
            }
#endif
        }
    }

    public static string AndroidVibratorMsg()
    {
#if UNITY_ANDROID && !HAZY_OPEN && !UNITY_EDITOR
        using (AndroidJavaClass cls_UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject obj_Activity = cls_UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                return obj_Activity.Call<string>("GetInformation");
            }
        }
#endif
        return null;
    }
}
