using System;

namespace Belsavel.Shop
{
    /// <summary>
    /// The QA package names no store product (its constructor keeps no product id), so no payment
    /// can be taken for it: buying it grants nothing and answers an error.
    /// </summary>
    public partial class QAFavorPackage
    {
        public void Purchase(Action<string> successCallback, Action<string> errorCallback, Action cancelCallback)
        {
            errorCallback(Name + " cannot be bought: there is no store product to pay for them.");
        }
    }
}
