/*
 * Sorts custom fields by ascending Order, puts fields without an Order after all ordered ones, and
 * breaks ties by DefinitionName.
 */
using System;
using System.Collections.Generic;

using CustomFieldModel = DorvoRix.BralaVo.Contracts.CustomFieldMo;

namespace Enrollment.Utils.Comparer
{
	class CustomFieldComparer : IComparer<CustomFieldModel>
	{
		public int Compare(CustomFieldModel x, CustomFieldModel y)
		{
			if (x.Order != null && y.Order != null)
			{
				// Subtraction gives the sign, so Order 2 against 5 yields -3.
				if (x.Order != y.Order)
					return (int)x.Order - (int)y.Order;
				else
					return x.DefinitionName.CompareTo(y.DefinitionName);
			}
			else if (x.Order != null)
				return -1;
			else if (y.Order != null)
				return 1;
			else
				return x.DefinitionName.CompareTo(y.DefinitionName);
		}
	}
}
