/*
 * A contract for objects that switch masking on and off, report a uint ID and compare for
 * equality.
 */
using System;

namespace GAF.Objects
{
	public interface IGAFMaskedObjectImpl : IEquatable<IGAFMaskedObjectImpl>
	{
		void enableMasking();
		void disableMasking();
		uint   getObjectID();
	}
}
