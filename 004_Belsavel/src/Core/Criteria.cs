using System.Collections.Generic;
using System.Linq;

namespace Belsavel.Core
{
	/// <summary>
	/// A condition on a subject, e.g. that the user's city hall level unlocks an item.
	/// </summary>
	public interface ICriterion<T>
	{
		bool IsCriterionMet(T subject);
	}

	/// <summary>
	/// Met when all its criteria are (with none, always); And adds one more to this group.
	/// </summary>
	public class AllCriteria<T> : ICriterion<T>
	{
		private readonly List<ICriterion<T>> _criteria;

		public AllCriteria(params ICriterion<T>[] criteria)
		{
			_criteria = criteria.ToList();
		}

		public AllCriteria<T> And(ICriterion<T> criterion)
		{
			_criteria.Add(criterion);
			return this;
		}

		public bool IsCriterionMet(T subject)
		{
			return _criteria.All(criterion => criterion.IsCriterionMet(subject));
		}
	}

	/// <summary>
	/// Met when any of its criteria is.
	/// </summary>
	public class AnyCriteria<T> : ICriterion<T>
	{
		private readonly ICriterion<T>[] _criteria;

		public AnyCriteria(params ICriterion<T>[] criteria)
		{
			_criteria = criteria;
		}

		public bool IsCriterionMet(T subject)
		{
			return _criteria.Any(criterion => criterion.IsCriterionMet(subject));
		}
	}

	public class NotCriterion<T> : ICriterion<T>
	{
		private readonly ICriterion<T> _criterion;

		public NotCriterion(ICriterion<T> criterion)
		{
			_criterion = criterion;
		}

		public bool IsCriterionMet(T subject)
		{
			return !_criterion.IsCriterionMet(subject);
		}
	}

	/// <summary>
	/// Combines criteria into new ones.
	/// </summary>
	public static class CriterionExtensions
	{
		public static ICriterion<T> Or<T>(this ICriterion<T> criterion, ICriterion<T> other)
		{
			return new AnyCriteria<T>(criterion, other);
		}

		public static ICriterion<T> Not<T>(this ICriterion<T> criterion)
		{
			return new NotCriterion<T>(criterion);
		}
	}
}
