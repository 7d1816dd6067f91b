// Plain stand-ins for the Android side of the game, not the real Java code: AndroidJavaClass and
// AndroidJavaObject hand each call to the class of namespace AndroidSide that has the Java class's
// simple name; the activity (share, feedback, leaderboard), MM billing and the analytics agent
// print and keep what they are told. Nothing here reaches a device, a store or a server.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace UnityEngine
{
	public class AndroidJavaObject : IDisposable
	{
		internal Type type;
		internal object target;

		internal AndroidJavaObject() { }
		internal AndroidJavaObject(object target) { this.target = target; type = target.GetType(); }

		public void Call(string methodName, params object[] args) { Invoke(target, methodName, args); }
		public void CallStatic(string methodName, params object[] args) { Invoke(null, methodName, args); }
		public T GetStatic<T>(string fieldName)
		{
			var f = type.GetField(fieldName, BindingFlags.Public | BindingFlags.Static);
			if (f == null) throw new MissingFieldException("java.lang.NoSuchFieldError: " + type.Name + "." + fieldName);
			return (T)(object)new AndroidJavaObject(f.GetValue(null));
		}
		public void Dispose() { }

		void Invoke(object self, string methodName, object[] args)
		{
			args = args.Select(a => a is AndroidJavaObject j ? j.target : a).ToArray();
			var m = type.GetMethods(BindingFlags.Public | (self == null ? BindingFlags.Static : BindingFlags.Instance))
				.FirstOrDefault(x => x.Name == methodName && x.GetParameters().Length == args.Length);
			if (m == null) throw new MissingMethodException("java.lang.NoSuchMethodError: " + type.Name + "." + methodName + " with " + args.Length + " arguments");
			m.Invoke(self, args);
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className)
		{
			string simple = className.Substring(className.LastIndexOf('.') + 1);
			type = typeof(AndroidJavaClass).Assembly.GetType("AndroidSide." + simple);
			if (type == null) throw new TypeLoadException("java.lang.ClassNotFoundException: " + className);
		}
	}
}

namespace AndroidSide
{
	public class UnityPlayer
	{
		public static MainActivity currentActivity = new MainActivity();

		/// <summary>Finds the active object of that name and sends it the message, as the Java side does.</summary>
		public static void UnitySendMessage(string objectName, string methodName, string value)
		{
			var target = GameObject.Find(objectName);
			if (target) target.SendMessage(methodName, value);
		}
	}

	public class MainActivity
	{
		public static MMBilling smmPay = new MMBilling();
		object[] shareSettings;
		string appId;
		readonly List<long> scores = new List<long>();

		public void initShare(object appKey, object title, object content, object url, object useWeixin, object a, object b)
		{
			shareSettings = new[] { appKey, title, content, url, useWeixin, a, b };
		}
		public void openShare(string content)
		{
			Console.WriteLine("[share] " + shareSettings?[1] + ": " + content + " " + shareSettings?[3]);
			UnityPlayer.UnitySendMessage("EasySDK", "ShareCallBack", "");
		}
		public void ShowFeedback() { Console.WriteLine("[feedback] the feedback screen opens"); }
		public void SSWInit(string appid, string secret) { appId = appid; Console.WriteLine("[leaderboard] init " + appid); }
		public void SSWUpdateScore(string score) { scores.Add(long.Parse(score)); Console.WriteLine("[leaderboard] score " + score + " reported for " + appId); }
		public void SSWShowRank() { SSWShowRank(true, "all"); }
		public void SSWShowRank(bool order) { SSWShowRank(order, "all"); }
		/// <summary>order true ranks the highest score first.</summary>
		public void SSWShowRank(bool order, string mode)
		{
			var ranked = order ? scores.OrderByDescending(s => s) : scores.OrderBy(s => s);
			Console.WriteLine("[leaderboard] rank (" + mode + "): " + string.Join(", ", ranked));
		}
	}

	/// <summary>MM billing: a stand-in that answers unpaid; only a test's own call may set it to answer paid.</summary>
	public class MMBilling
	{
		internal static bool answerPaid;
		string succObject, succMethod, failObject, failMethod;

		public void Unity_Init(string appid, string appkey, string succobject, string succmethod, string failobject, string failmethod)
		{
			succObject = succobject; succMethod = succmethod; failObject = failobject; failMethod = failmethod;
		}
		public void Unity_Order(string paycode)
		{
			Console.WriteLine("[billing] order " + paycode + (answerPaid ? ": paid" : ": not paid"));
			if (answerPaid) UnityPlayer.UnitySendMessage(succObject, succMethod, paycode);
			else UnityPlayer.UnitySendMessage(failObject, failMethod, paycode);
		}
	}

	public class UMGameAgent
	{
		public static readonly List<string> calls = new List<string>();
		static void Keep(string call) { calls.Add(call); Console.WriteLine("[analytics] " + call); }
		public static void init(object context) { Keep("init"); }
		public static void startLevel(string level) { Keep("startLevel " + level); }
		public static void onResume(object context) { Keep("onResume"); }
		public static void onResume(object context, string appkey, string channel) { Keep("onResume " + appkey + " " + channel); }
		public static void onPause(object context) { Keep("onPause"); }
		public static void onKillProcess(object context) { Keep("onKillProcess"); }
	}
}

namespace UMGameAnalyticsLibForAndroid
{
	/// <summary>Stand-in for the analytics plug-in's C# side: it keeps the agent class it is given.</summary>
	public static class UMGameAnalyticsTool
	{
		public static AndroidJavaClass agent;
		public static void Init(AndroidJavaClass agentClass) { agent = agentClass; Console.WriteLine("[analytics] tool ready"); }
	}
}
