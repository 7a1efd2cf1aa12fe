/*
 * Records the return type and parameter types that a delegate field must match, defaulting to void
 * with no parameters when these are omitted.
 */
using UnityEngine;
using System;


public class ActionAttribute : PropertyAttribute
{
	public Type returnType; // use System.Type for strong check
	public Type[] paramTypes;
	
	public Delegate method;
	
	public ActionAttribute(Type returnType = null, params Type[] paramTypes)
	{
		this.returnType = (returnType != null) ? returnType : typeof(void);
		this.paramTypes = (paramTypes != null) ? paramTypes : new Type[]{};
	}
}
