// Unity engine stand-in: UnassignedReferenceException, thrown for a serialized reference left unset.
using System;

namespace UnityEngine
{
	public class UnassignedReferenceException : SystemException { }
}
