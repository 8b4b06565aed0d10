/*
 * Collection of app coin package messages built on the shop's generic package list. The
 * non-generic IEnumerable enumerator forwards to the list's own GetEnumerator.
 */
using System.Collections;

namespace Belsavel.Game
{
    public class AppCoinPackageList : Belsavel.Shop.CoinPackageList<AppCoinPackageMessage, AppCoinPackageList>, IEnumerable
    {
        public AppCoinPackageList()
        {
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
