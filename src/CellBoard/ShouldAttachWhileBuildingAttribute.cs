using System;

namespace Belsavel.CellBoard
{
	/// <summary>
	/// Says whether a cell behaviour is attached to a cell whose item is still under construction
	/// or being built. A behaviour without it is attached at once; with false it waits until the
	/// cell is fully built.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, Inherited = true)]
	public class ShouldAttachWhileBuildingAttribute : Attribute
	{
		public ShouldAttachWhileBuildingAttribute(bool shouldAttach)
		{
			ShouldAttach = shouldAttach;
		}

		public bool ShouldAttach { get; private set; }
	}
}
