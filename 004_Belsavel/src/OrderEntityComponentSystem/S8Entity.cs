using System.Collections.Generic;
using System.Linq;
using Belsavel.EntityComponentSystem;

namespace Belsavel.OrderEntityComponentSystem
{
	/// <summary>
	/// Holds the message a component of type T reads and writes.
	/// </summary>
	public interface IContainer<T>
	{
		T GetContainedObject();
	}

	/// <summary>
	/// An entity over a data source message: its components are added in LoadComponents, each
	/// reading its own part of the message through the entity's IContainer of that part.
	/// </summary>
	public abstract class S8Entity<T>
	{
		protected T _dataSource;

		private readonly List<object> _components = new List<object>();

		protected S8Entity(T dataSource)
		{
			_dataSource = dataSource;
			LoadComponents();
		}

		protected abstract void LoadComponents();

		/// <summary>
		/// Adds a component; the entity must contain the component's message type.
		/// </summary>
		protected void AddComponent<TMsg>(S8Component<TMsg> component)
		{
			component.Container = (IContainer<TMsg>)this;
			_components.Add(component);
		}

		public TComponent GetComponent<TComponent>() where TComponent : class
		{
			return _components.OfType<TComponent>().FirstOrDefault();
		}
	}

	/// <summary>
	/// A component of an entity, over the part of its message of type T.
	/// </summary>
	public abstract class S8Component<T>
	{
		internal IContainer<T> Container { get; set; }

		protected T DataSource
		{
			get { return Container.GetContainedObject(); }
		}
	}

	/// <summary>
	/// What an entity gives: the loot entry of the items the player receives.
	/// </summary>
	public class RewardComponent : S8Component<RewardComponentMessage>
	{
		public string LootEntryKey
		{
			get { return DataSource == null ? null : DataSource.lootEntryKey; }
		}
	}
}
