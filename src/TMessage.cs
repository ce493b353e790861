/*
 * Base message classes that each store an optional payload and broadcast themselves through
 * TMessage.Notify<T>. The static Send<T> builds a new T with Activator, so every message type
 * needs a public parameterless constructor. It then calls SendMsg<T>, which sets the payload
 * before notifying. Example: Int_Base_Msg.Send<X>(5) creates an X, sets its iValue to 5, and
 * notifies listeners of X.
 */
using System;
using CoreFramework;

public class Simple_Msg : TMessage
{
	public virtual void SendMsg<T>() where T : Simple_Msg
	{
		// this as T is null when the instance is not a T, so SendMsg must be called with the
		// instance's own type or a base of it.
		TMessage.Notify<T>(this as T);
	}

	public static void Send<T>() where T : Simple_Msg
	{
		Activator.CreateInstance<T>().SendMsg<T>();
	}
}

public class Bool_Base_Msg : TMessage
{
	public bool _b;
	public virtual void SendMsg<T>(bool b) where T : Bool_Base_Msg
	{
		_b = b;
		TMessage.Notify<T>(this as T);
	}

	public static void Send<T>(bool b) where T : Bool_Base_Msg
	{
		Activator.CreateInstance<T>().SendMsg<T>(b);
	}
}

public class State_Base_Msg : TMessage
{
	public enum ESET_Result { ESR_Success, ESR_Failed, }

	public ESET_Result _Result = ESET_Result.ESR_Failed;

	public virtual void SendMsg<T>(ESET_Result r) where T : State_Base_Msg
	{
		_Result = r;
		TMessage.Notify<T>(this as T);
	}

	public static void Send<T>(ESET_Result r) where T : State_Base_Msg
	{
		Activator.CreateInstance<T>().SendMsg<T>(r);
	}
}

public class String_Base_Msg : TMessage
{
	public string str;

	public virtual void SendMsg<T>(string s) where T : String_Base_Msg
	{
		str = s;
		TMessage.Notify<T>(this as T);
	}

	public static void Send<T>(string s) where T : String_Base_Msg
	{
		Activator.CreateInstance<T>().SendMsg<T>(s);
	}
}

public class Int_Base_Msg : TMessage
{
	public int iValue;

	public virtual void SendMsg<T>(int i) where T : Int_Base_Msg
	{
		iValue = i;
		TMessage.Notify<T>(this as T);
	}

	public static void Send<T>(int i) where T : Int_Base_Msg
	{
		Activator.CreateInstance<T>().SendMsg<T>(i);
	}
}
