/*
 * Lazily yields one DiscomfortWarning per entry of the warnings array, in array order, each with a
 * null second argument.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class OVRWarningList : OVRDiscomfortWarningSource
{
	public OVRDiscomfortWarning.DiscomfortWarningType[] warnings;

	public override IEnumerable<OVRDiscomfortWarning.DiscomfortWarning> GetWarnings()
	{
		// Runs only when the result is enumerated, so a null array throws then.
		foreach (var warning in warnings)
		{
			yield return new OVRDiscomfortWarning.DiscomfortWarning(warning, null);
		}
	}
}
