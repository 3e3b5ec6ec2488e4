using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// 时间管理器
/// </summary>
public class TimeManager
{
    private static TimeManager _instance;

    private List<TimerItem> _list;
    private TimerItem _tempTick = null;
    //服务器时间
    private long _serverTimeStamp;
    //客户端与服务器时间补偿
    private float _tempTimeDelta = 0.0f;

    /// <summary>
    /// Created on first access.
    /// </summary>
    public static TimeManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new TimeManager();
            }
            return _instance;
        }
    }

	private float ApplicationPauseTime = -1;
    /// <summary>
    /// 构造函数
    /// </summary>
    public TimeManager()
    {
        _list = new List<TimerItem>();
        _serverTimeStamp = 0;
        _tempTimeDelta = 0.0f;
    }

    /// <summary>
    /// 获取服务器时间
    /// </summary>
    public long ServerTimeStamp
    {
        get { return _serverTimeStamp; }
    }
    /// <summary>
    /// 获取当前时间和服务器时间的时间差
    /// </summary>
    public float TempTimeDelta
    {
        get { return _tempTimeDelta; }
    }

    private  bool _serverFlag;
    /// <summary> 使用Unix时间戳来表示Utc时间戳
    /// 
    /// 参考:http://www.epochconverter.com/ 需要魔法上网
    /// </summary>
	public  long deltaTimestamp;

    /// <summary>
    /// 获取时间戳
    /// </summary>
    /// <param name="timestamp">服务器给出的时间戳</param>
    /// <returns></returns>
    public DateTime GetDateTime(int timestamp)
    {
        DateTime cur = TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1));
        // Appending seven zeros multiplies by 10,000,000, turning seconds into 100 ns ticks. For
        // example, 60 becomes 600,000,000 ticks, which is one minute.
        long before = long.Parse(timestamp + "0000000");

        TimeSpan span = new TimeSpan(before);
        //格林尼治时间+八个小时 = 北京时间
        return cur.Add(span);
    }
    /// <summary>
    /// 获取当前格林尼治时间戳
    /// </summary>
    /// <returns></returns>
    public long GetCurrentTimeUnix()
    {
        // Fractional seconds are truncated.
        return (long)(DateTime.Now - System.TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1))).TotalSeconds;
    }
       
    bool Paused = false; 
    public void Pause()
    {
        //pause会打断deltaTime的计算，图片加载之类需要累积deltaTime使用此处进行暂停
        Paused = true;
    }
    public void Resume()
    { 
        Paused = false;
    }
    /// <summary>
    /// 更新服务器时间
    /// </summary>
    /// <param name="stime">时间戳</param>
    /// <param name="real">当前运行时间</param>
    public void UpdateServerTime(long stime, float real)
    {
        // Pause drops server stamps until the end of the next Update.
        if (Paused)
        {
            return;
        }
        // The first sync stores local clock minus server, e.g. 1000 - 990 = 10. Later stamps that
        // are not newer are ignored, so the server clock never moves back.
        if (_serverTimeStamp == 0)
        { 
            _serverFlag = true; 
            /* utc时间 1970年开始 */
            deltaTimestamp = GetCurrentTimeUnix() - stime;
        }
        else if (_serverTimeStamp >= stime)
        {
            return;
        }
        _serverTimeStamp = stime;
        // Fresh server time resets the carried fraction and the real-time anchor.
        _tempTimeDelta = 0.0f;
        //更新实际运行时间
        _realtime = real;
    }

	private float _realtime;
    /// <summary>
    /// 刷新时间管理器
    /// </summary>
    /// <param name="delta">两帧之间时间流逝</param>
    /// <param name="real">程序真实时间流逝</param>
    public void Update(float delta, float real)
    {
        // Only after the first sync does real time advance the server stamp, in whole seconds with
        // the rest carried. For example, 2.3 s adds 2 and carries 0.3, and exactly 1.0 stays
        // carried because the test is strictly greater.
        if (_serverFlag)
        { 
            //运行时间
            float temp_time = real - _realtime;
            //运行时间减去上次记录的当前时间,并判断不小于1
            _tempTimeDelta += temp_time;
            _realtime = real;
            while (_tempTimeDelta > 1.0f)
            {
                _tempTimeDelta -= 1;
                _serverTimeStamp += 1;
            }
        }
        for (var i = 0; i < _list.Count; ++i)
        {
            _list[i].Update(delta);
        }

        if (Paused)
        {
            //pause只影响一帧，所以要清除
            Paused = false;
        }
    }

    public void OnApplicationPause()
    { 
        ApplicationPauseTime = UnityEngine.Time.realtimeSinceStartup;
    }
    public void OnApplicationResume()
    {
        // Without a prior pause, ApplicationPauseTime is -1, so realdelta is the current real time
        // plus 1.
        float realdelta =  UnityEngine.Time.realtimeSinceStartup - ApplicationPauseTime;
        for (var i = 0; i < _list.Count; ++i)
        { 
            _list[i].OnApplicationResume(realdelta);
        }
    }

    /// <summary>
    /// 计算两时间戳之间的差值
    /// 返回值依次为天，小时，分钟，秒
    /// </summary>
    public List<int> DateDiff(int timestamp1, int timestamp2)
    {
        DateTime time1 = GetDateTime(timestamp1);
        DateTime time2 = GetDateTime(timestamp2);
        List<int> retList = new List<int>();

        TimeSpan span1 = new TimeSpan(time1.Ticks);
        TimeSpan span2 = new TimeSpan(time2.Ticks);
        // Both stamps are shifted by the same zone offset, which cancels out. The span is
        // absolute, Days is unbounded, and Hours runs 0 to 23.
        TimeSpan span3 = span1.Subtract(span2).Duration();
        retList.Add(span3.Days);
        retList.Add(span3.Hours);
        retList.Add(span3.Minutes);
        retList.Add(span3.Seconds);
        return retList;
    }

    /// <summary>
    /// Given a System.DateTime object, gets the number of seconds since epoch (the classic Unix timestamp).
    /// </summary>
    /// <returns>Seconds since epoch as a long.</returns>
    /// <param name="time">The date/time to use for calculation. This is the DateTime object representing when you want a timestamp for. It should be given in UTC, because the resulting timestamp is timezone-agnostic.</param>
    public static long GetTimeStampUTC(DateTime time)
    {
        DateTime originTime = new DateTime(1970, 1, 1);
        return (long)(time - originTime).TotalSeconds;
    }

    public static long GetTimeStamp(DateTime time)
    {
        return ConvertDateTimeToInt(time);
    }

    /// <summary>
    /// Convert a DateTime to a Unix (Epoch) timestamp.
    /// </summary>
    /// <remarks>
    /// The parameter time should be provided in UTC time.
    /// If it is not in UTC time, then converting it to UTC is highly recommended. If not, the DateTime is not being accurately represented, which can skew the result.
    /// </remarks>
    /// <param name="time">DateTime to be converted. Provided in UTC time.</param>
    /// <returns>A Unix Epoch timestamp as a long.</returns>
    public static long ConvertDateTimeToInt(System.DateTime time)
    {
        DateTime origin = new System.DateTime(1970, 1, 1);
        return (long)(time - origin).TotalSeconds;
    }

    public static long ConvertDateTimeToInt(string time)
    {
        // DateTime.Parse follows the current culture.
        return ConvertDateTimeToInt(DateTime.Parse(time));
    }


    public static TimeSpan SecondsToTimeSpan(int sec)
    {
        return new TimeSpan(0, 0, 0, sec, 0);
    }
    /// <summary>
    /// 按名称查找计时器
    /// </summary>
    /// <param name="name"></param>
    /// <returns></returns>
    public TimerItem QueryTimer(string name)
    {
        // Returns the first match. _tempTick is left on the last item checked.
        for (var i = 0; i < _list.Count; ++i)
        {
            _tempTick = _list[i];
            if (_tempTick.Name == name)
            {
                return _list[i];
            }
        }
        return null;
    }
    /// <summary>
    /// 获取计时器
    /// </summary>
    /// <param name="name">计时器名称</param>
    /// <returns></returns>
    public TimerItem GetTimer(string name)
    {
        // Get-or-create, so names added through here stay unique.
        _tempTick = QueryTimer(name);
        if (_tempTick == null)
        {
            _tempTick = new TimerItem(name);
            _list.Add(_tempTick);
        }
        return _tempTick;
    }

    /// <summary>
    /// 从名字移除计时器
    /// </summary>
    /// <param name="name"></param>
    public void RemoveTimer(string name)
    {
        for (var i = 0; i < _list.Count; ++i)
        {
            if (_list[i].Name == name)
            {
                // Dispose drops the callbacks at once. SafeRemoveTimer instead leaves the timer
                // listed with its items marked finished.
                _list[i].Dispose();
                _list.RemoveAt(i);
                return;
            }
        }
    }

    /// <summary>
    /// 安全移除计时器
    /// </summary>
    /// <param name="name"></param>
    public void SafeRemoveTimer(string name)
    {
        for (var i = 0; i < _list.Count; ++i)
        { 
            if (_list[i].Name == name)
            {
                _list[i].SafeRemove();
                return;
            }
        }
    }
}

/// <summary>
/// 计时器
/// </summary>
public class TimerItem
{
    private string _name;
    private List<CallItem> _list;
     private CallItem _tempItem = null;
    /// <summary>
    /// 构造计时器
    /// </summary>
    /// <param name="name"></param>
    public TimerItem(string name)
    {
        _list = new List<CallItem>();
        _name = name;
    }

    /// <summary>
    /// 计时器名称
    /// </summary>
    public string Name
    {
        get { return _name; }
    }
    /// <summary>
    /// 更新计时器
    /// </summary>
    /// <param name="delta"></param>
    public void Update(float delta)
    {
        // i advances only when nothing was removed, because removal shifts the next item into slot
        // i.
        for (int i = 0; i < _list.Count; )
        {
            _tempItem = _list[i];
            if (_tempItem.Update(delta))
            {
                // A callback may have removed this timer, which empties the list.
                _list.Remove(_tempItem);
                continue;
            }
            ++i;
        }
    }

    public void OnApplicationResume(float timeDelta)
    {
        for (int i = 0; i < _list.Count; ++i)
        {
            _tempItem = _list[i];
            _tempItem.OnApplicationResume(timeDelta);
        }
	
    }
    /// <summary>
    /// 安全移除计时器，标记为结束
    /// </summary>
    public void SafeRemove()
    {
        for (int i = 0; i < _list.Count; ++i)
        {
            // Marked items are dropped on the next Update.
            _list[i].isFinish = true;
        }
    }

    /// <summary>
    /// 释放自身
    /// </summary>
    public void Dispose()
    {
        _list.Clear();
    }

    /// <summary>
    /// 注册计时器函数 
    /// </summary>
    /// <param name="interval">计时器间隔</param>
    /// <param name="times">执行次数,-1为无限次执行</param>
    /// <param name="callback">回调函数</param>
    /// <param name="param">传入的lua参数</param>
    public void RegistCallBack(float interval,int times, Action<object> callback, object param,bool realtime = true)
    {
        // A non-positive interval is ignored without notice.
        if (interval <= 0.0f)
        { 
            return;
        }
        _list.Add(new CallItem(interval, times, callback, param, realtime));
    }

    /// <summary>
    /// 移除回调函数
    /// </summary>
    /// <param name="callback"></param>
    public void RemoveCallBack(Action<object> callback)
    {
        for (var i = 0; i < _list.Count; ++i)
        {
            _tempItem = _list[i];
                if (_tempItem.CallBack != null && _tempItem.CallBack == callback)
                {
                // Every item with this callback is marked, not just the first.
                _tempItem.finish();
                }
            }
    }


    private class CallItem
    {
        /// <summary>
        /// When true, paused time still counts and is caught up on the next Update. When false,
        /// OnApplicationResume shifts the start forward so pauses are skipped.
        /// </summary>
        private bool _realTimeDrive = true; 

        private float _interval;
        private int _times;

        private Action<object> _callback;
        private string _module;
        private string _func;
        private object _param;

        private float _remainTime;
        private bool _isFinish;

        public Action<object> CallBack
        {
            get { return _callback; }
        }

        private float _startRealTime;
         
        public string Module
        {
            get { return _module; }
        }

        public string Func
        {
            get { return _func; }
        }

        public bool isFinish
        {
            set { _isFinish = value; }
        }

        /// <summary>
        /// 构造
        /// </summary>
        /// <param name="interval">间隔</param>
        /// <param name="times">执行次数</param>
        /// <param name="callback">回调</param>
        /// <param name="param">参数</param>
        public CallItem( float interval, int times, Action<object> callback, object param,bool realtime)
        { 
            _interval = interval;
            _times = times;
            _callback = callback;
            _param = param;  
            _remainTime = interval;
            // The first firing comes one interval after registration, measured in real time.
            _startRealTime = Time.realtimeSinceStartup;
            _realTimeDrive = realtime;
        }
        /// <summary>
        /// 回调函数
        /// </summary>
        private void InvokeCallBack()
        {
            if (_callback != null)
                _callback(_param);
        }

        public void OnApplicationResume(float realdelta)
        {
			if (_realTimeDrive)
            { 
				return;
			}
			_startRealTime += realdelta;
		}


        public bool Update(float delta)
        {
            if (_isFinish)
            {
                return true;
            }
            
			float delay = Time.realtimeSinceStartup - _startRealTime;
  
          
            if (_interval <= 0)
            { 
              InvokeCallBack();
              if(_times > 0)
                {
                    _times--;
                    if(_times <= 0)
                    {
                        _isFinish = true;
                    }
                }
            } else
            {
             // Catch-up fires once per elapsed interval. For example, interval 1 with 3.5 s
             // elapsed fires 3 times and carries 0.5. Times at or below 0, such as -1, never
             // finish.
             while (delay >= _interval)
             {
                delay -= _interval;
				_startRealTime += _interval;
				if (!_isFinish)
                    {
                        InvokeCallBack();
                    }

                    if (_times > 0)
                    {
                        _times--;
                        if(_times <= 0)
                        { 
                            _isFinish = true;
                        }
                    }
                }
            }
             
            // True tells TimerItem to remove this item.
            return _isFinish;
           
         }
        

        /// <summary>
        /// 标记计时器完成
        /// </summary>
        public void finish()
        {
            _isFinish = true;
        }
    }
}
