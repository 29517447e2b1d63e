using System.Collections.Generic;
using System.Linq;
using Belsavel.Expansion;
using Belsavel.Game;
using Belsavel.ThousandAndOne.Math;
using UnityEngine;

namespace Belsavel.CellBoard
{
	/// <summary>
	/// Puts a sign (the "ExpansionSign" prefab) in the middle of each expansion the user can open
	/// or is growing: one not yet finished whose required expansions are finished.
	/// </summary>
	public class BoardExpansionFeature : BoardFeature
	{
		public const string kSignPrefabName = "ExpansionSign";

		private readonly List<GameObject> _signs = new List<GameObject>();

		/// <summary>
		/// The sign of the expansion, or null when it has none.
		/// </summary>
		public static GameObject GetActiveExpansionWithExpansionId(int expansionId)
		{
			AppExpansionSignBehaviour sign = Object.FindObjectsOfType<AppExpansionSignBehaviour>().FirstOrDefault(s => s.ExpansionId == expansionId);
			return sign != null ? sign.gameObject : null;
		}

		protected override void HandleAwake()
		{
			BoardExpansionFeatureModel.OnExpansionAdded += HandleExpansionAdded;
		}

		protected override void HandleOnDestroy()
		{
			BoardExpansionFeatureModel.OnExpansionAdded -= HandleExpansionAdded;
		}

		private void HandleExpansionAdded(int expansionId)
		{
			ReloadData();
		}

		protected override void ReloadData()
		{
			_signs.ForEach(Destroy);
			_signs.Clear();
			if (SharedExpansionList.Instance == null)
			{
				return;
			}
			foreach (AppExpansionMessage expansion in SharedExpansionList.Instance.Expansions.OfType<AppExpansionMessage>())
			{
				if (!IsComplete(expansion.BaseExpansion.expansionId) && (expansion.requiredExpansionIds ?? new int[0]).All(IsComplete))
				{
					_signs.Add(MakeSign(expansion));
				}
			}
		}

		private static bool IsComplete(int expansionId)
		{
			UserExpansionMessage userExpansion = SharedBoard.Instance.UserExpansion(expansionId);
			return userExpansion != null && userExpansion.IsComplete();
		}

		private GameObject MakeSign(AppExpansionMessage expansion)
		{
			GameObject sign = Instantiate(Resources.Load<GameObject>(kSignPrefabName), transform);
			IntRect rect = expansion.BaseExpansion.GetIntBoundingRect();
			sign.transform.localPosition = new Vector3(rect.x + rect.width / 2f, 0, rect.y + rect.height / 2f);
			sign.GetComponent<AppExpansionSignBehaviour>().Init(expansion.BaseExpansion.expansionId);
			return sign;
		}
	}
}
