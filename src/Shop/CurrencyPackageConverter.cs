/*
 * Default ICurrencyPackageConverter. CurrencyManager creates it by reflection through this
 * parameterless constructor.
 */
using UnityEngine;

using Belsavel.Core;
using Belsavel.Items;

namespace Belsavel.Shop
{
    public partial class CurrencyPackageConverter : ICurrencyPackageConverter
    {
        public CurrencyPackageConverter()
        {
        }
    }
}
