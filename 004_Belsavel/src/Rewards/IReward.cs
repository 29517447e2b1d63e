namespace Belsavel
{
	/// <summary>
	/// Something the user is given: applying it grants it, and its display value (e.g. the HUD's
	/// coin count) can be held back while the reward is shown flying there.
	/// </summary>
	public interface IReward
	{
		void Apply();
		void RemoveFromDisplayValue();
		void AddToDisplayValue();
		int Count();
		string DisplayText();
		string DisplayPrefabName();
		string DisplaySpriteName();
		string DisplayValueKey();
	}
}
