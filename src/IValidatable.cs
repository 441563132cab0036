using System;
using System.Collections.Generic;

/// <summary>
/// Something whose setup can be checked, with the things inside it that can be checked in turn.
/// </summary>
public interface IValidatable
{
	IEnumerable<IValidatable> Validatables { get; }

	void Validate(UnityEngine.Object a_context, Action<UnityEngine.Object, string> a_failCallback);
}
