/*
 * Exposes the base CoinPackageMessage.
 */
using Belsavel.Core.GameContext;

namespace Belsavel.Shop
{
	public interface ICoinPackageMessage
	{
		CoinPackageMessage BaseCoinPackage { get; }
	}
}
