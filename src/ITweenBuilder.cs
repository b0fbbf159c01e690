using UnityEngine;
using System.Collections;

/// <summary>
/// Builds the argument table of an iTween call step by step; every setter returns the builder.
/// </summary>
public class ITweenBuilder
{
	private Hashtable args = new Hashtable();

	public ITweenBuilder SetPosition(Vector3 position)
	{
		return Set("position", position);
	}

	public ITweenBuilder SetLocal(bool isLocal)
	{
		return Set("islocal", isLocal);
	}

	/// <summary>
	/// The name iTween.StopByName stops the tween by.
	/// </summary>
	public ITweenBuilder SetName(string name)
	{
		return Set("name", name);
	}

	public ITweenBuilder SetRotation(Vector3 rotation)
	{
		return Set("rotation", rotation);
	}

	/// <summary>
	/// How far MoveBy or RotateBy goes.
	/// </summary>
	public ITweenBuilder SetAmount(Vector3 amount)
	{
		return Set("amount", amount);
	}

	public ITweenBuilder SetScale(Vector3 scale)
	{
		return Set("scale", scale);
	}

	public ITweenBuilder SetTime(float time)
	{
		return Set("time", time);
	}

	public ITweenBuilder SetSpeed(float speed)
	{
		return Set("speed", speed);
	}

	public ITweenBuilder SetEaseType(iTween.EaseType easeType)
	{
		return Set("easetype", easeType);
	}

	/// <summary>
	/// The values ValueTo runs between.
	/// </summary>
	public ITweenBuilder SetFromAndTo(float from, float to)
	{
		Set("from", from);
		return Set("to", to);
	}

	/// <summary>
	/// The message ValueTo sends with each new value, to the tweened object.
	/// </summary>
	public ITweenBuilder SetOnUpdate(string onUpdate)
	{
		return Set("onupdate", onUpdate);
	}

	public ITweenBuilder SetOnComplete(string onComplete)
	{
		return Set("oncomplete", onComplete);
	}

	public ITweenBuilder SetOnCompleteTarget(GameObject onCompleteTarget)
	{
		return Set("oncompletetarget", onCompleteTarget);
	}

	public Hashtable Build()
	{
		return args;
	}

	private ITweenBuilder Set(string key, object value)
	{
		args[key] = value;
		return this;
	}
}
