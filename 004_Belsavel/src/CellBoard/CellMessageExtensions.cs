using Belsavel.Core;
using UnityEngine;

namespace Belsavel.CellBoard
{
	/// <summary>
	/// A cell message read on the board's axes, and the state of its building.
	/// </summary>
	public static class CellMessageExtensions
	{
		public static Vector3 GetPosition(this CellMessage cell)
		{
			return new Vector3(cell.x, 0, cell.z).ServerToClientVector();
		}

		public static void SetPosition(this CellMessage cell, Vector3 position)
		{
			Vector3 serverPosition = position.ClientToServerVector();
			cell.x = Mathf.RoundToInt(serverPosition.x);
			cell.z = Mathf.RoundToInt(serverPosition.z);
		}

		public static Quaternion GetRotation(this CellMessage cell)
		{
			return Quaternion.Euler(0, cell.rotation, 0);
		}

		public static void SetRotation(this CellMessage cell, Quaternion rotation)
		{
			cell.rotation = rotation.ClientToServerRotation();
		}

		/// <summary>
		/// Its building timer runs until startTime.
		/// </summary>
		public static bool IsBeingBuilt(this CellMessage cell)
		{
			return cell.startTime > TimeUtils.Now;
		}

		/// <summary>
		/// It waits for its construction parts before it can be built.
		/// </summary>
		public static bool IsConstructable(this CellMessage cell)
		{
			return (cell.flags & CellMessage.kUnderConstructionFlag) != 0;
		}

		public static bool IsUnderConstruction(this CellMessage cell)
		{
			return cell.IsConstructable();
		}

		public static bool IsInPreparation(this CellMessage cell)
		{
			return (cell.flags & CellMessage.kInPreparationFlag) != 0;
		}

		public static bool IsLocked(this CellMessage cell)
		{
			return (cell.flags & CellMessage.kLockedFlag) != 0;
		}

		public static bool IsReady(this CellMessage cell)
		{
			return !cell.IsBeingBuilt() && !cell.IsConstructable() && !cell.IsInPreparation();
		}
	}

	public static class ExpansionMessageExtensions
	{
		/// <summary>
		/// The expansion's area on the board's axes.
		/// </summary>
		public static Belsavel.ThousandAndOne.Math.IntRect GetIntBoundingRect(this ExpansionMessage expansion)
		{
			return new Belsavel.ThousandAndOne.Math.IntRect(expansion.z, expansion.x, expansion.height, expansion.width);
		}
	}
}
