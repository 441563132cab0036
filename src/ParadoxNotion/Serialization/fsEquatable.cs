using System.Collections;

namespace ParadoxNotion.Serialization
{
	public static class fsEquatable
	{
		public static bool fsEquals(object a_lhs, object a_rhs, bool a_ignoreSequenceEquals = false)
		{
			// Covers both-null and reference-equal pairs before any custom comparison.
			if (object.Equals(a_lhs, a_rhs))
			{
				return true;
			}

			// Compare using fsIEquatable implementations if possible.
			fsIEquatable lhsEquatable = a_lhs as fsIEquatable;
			// The left side's fsIEquatable wins when both sides implement it.
			if (lhsEquatable != null)
			{
				return lhsEquatable.fsEquals(a_rhs);
			}
			fsIEquatable rhsEquatable = a_rhs as fsIEquatable;
			if (rhsEquatable != null)
			{
				return rhsEquatable.fsEquals(a_lhs);
			}

			// List of T may not be fsIEquatable even if T is.
			// If both objects are lists, compare element by element (clears normal Equals check in most cases).
			if (!a_ignoreSequenceEquals)
			{
				IList lhsList = a_lhs as IList;
				IList rhsList = a_rhs as IList;
				if (lhsList != null || rhsList != null)
				{
					// A null side counts as an empty list. Lists of different lengths fall through
					// to false.
					int lhsCount = (lhsList == null ? 0 : lhsList.Count);
					int rhsCount = (rhsList == null ? 0 : rhsList.Count);

					if (lhsCount == rhsCount)
					{
						for (int i = 0; i < lhsCount; ++i)
						{
							// Pass false to a_ignoreSequenceEquals because we want to check nested
							// lists too.
							object lhsElement = lhsList[i];
							object rhsElement = rhsList[i];
							if (!fsEquatable.fsEquals(lhsElement, rhsElement, false))
							{
								// Found mismatched elements.
								return false;
							}
						}

						return true;
					}
				}
			}
			return false;
		}
	}
}
