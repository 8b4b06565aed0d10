/*
 * Reads and changes the player's currency balances held on UserInfo, and passes package-conversion
 * queries on to a pluggable converter. Purchasable items hand their cost and currency type to the
 * int overloads. Spending checks affordability first and then writes back the reduced balance.
 * Only CASH and FAVORPOINTS map to stored balances: other types read as 0, and writes to them do
 * nothing. Awake builds the converter from the serialized type reference, so the three conversion
 * methods need Awake to have run with a type set.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Collections;
using Belsavel.Core;
using Belsavel.Core.GameContext;
using Belsavel.Items;
using TypeReferences;

namespace Belsavel.Shop
{
    public class CurrencyManager:Singleton<CurrencyManager>
    {
        public enum CurrencyType
        {
            CASH,
            FAVORPOINTS,     //gems
            CASH2,
            ITEMS,
            FOOD,
            NONE
        }

        private ICurrencyPackageConverter _currencyPackageConverter;

        /// <summary>
        /// The attribute limits the Inspector choice to ICurrencyPackageConverter implementations.
        /// Activator.CreateInstance in Awake needs the chosen type to have a public parameterless
        /// constructor.
        /// </summary>
        [ClassImplements(typeof(ICurrencyPackageConverter))]
        public ClassTypeReference currencyPackageConverterType = typeof(CurrencyPackageConverter);

        public CurrencyManager()
        {
        }

        void Awake()
        {
            // With no type chosen, _currencyPackageConverter stays unassigned and Awake creates
            // nothing.
            if (currencyPackageConverterType == null)
                return;

            _currencyPackageConverter = (ICurrencyPackageConverter)Activator.CreateInstance(currencyPackageConverterType.Type);
        }

        public bool CheckIfUserCanAfford(ICurrencyPurchasable item)
        {
            return CheckIfUserCanAfford(item.GetCurrencyCost(), item.GetCurrencyType());
        }
        
        public bool CheckIfUserCanAfford(int cost, CurrencyType currencyType)
        {
            // A negative cost is refused, so spending can never raise a balance. Example: with 50
            // cash, a cost of 60 gives false and a cost of 50 gives true.
            return cost >= 0 && CurrencyAmount(currencyType) >= cost;
        }
        
        public bool SpendCurrency(ICurrencyPurchasable item)
        {
            return SpendCurrency(item.GetCurrencyCost(), item.GetCurrencyType());
        }

        public bool SpendCurrency(int cost, CurrencyType currencyType)
        {
            if(CheckIfUserCanAfford(cost, currencyType) == false)
                return false;

            // Example: a balance of 50 and a cost of 30 store 20. Because of the check above, the
            // result is never negative.
            var remaining = CurrencyAmount(currencyType) - cost;
            SetCurrencyAmount(remaining, currencyType);
            return true;
        }
        
        public void AddCurrency(int value, CurrencyType currencyType)
        {
            // The value is added as given, with no check on its sign or on the result, unlike the
            // affordability check in SpendCurrency.
            var newAmount = CurrencyAmount(currencyType) + value;
            SetCurrencyAmount(newAmount, currencyType);
        }


        public int CurrencyAmount(CurrencyType currencyType)
        {
            int amount = 0;

            // Types without a case fall through and keep the initial 0.
            switch (currencyType)
            {
                case CurrencyType.CASH:
                    amount = UserInfo.Instance.Cash;
                    break;
                case CurrencyType.FAVORPOINTS:
                    amount = UserInfo.Instance.FavorAmount;
                    break;
            }

            return amount;
        }

        public int FavorCostForCurrency(int quantityNeeded, CurrencyType currencyType)
        {
            return _currencyPackageConverter.FavorCostForCurrency(quantityNeeded, currencyType);
        }

        public int RewardAmountForCurrency(int quantityNeeded, CurrencyType currencyType)
        {
            return _currencyPackageConverter.RewardAmountForCurrency(quantityNeeded, currencyType); 
        }

        public IEnumerable<ItemMessage> PurchaseListForCurrency(int quantityNeeded, CurrencyType currencyType)
        {
            return _currencyPackageConverter.PurchaseListForCurrency(quantityNeeded, currencyType);
        }

        private void SetCurrencyAmount(int value, CurrencyType currencyType)
        {
            // Types without a case are ignored, so adding to or spending ITEMS, FOOD, CASH2 or
            // NONE changes nothing stored.
            switch (currencyType)
            {
                case CurrencyType.CASH:
                    UserInfo.Instance.Cash = value;
                    break;
                case CurrencyType.FAVORPOINTS:
                    UserInfo.Instance.FavorAmount = value;
                    break;
            }
        }
    }
}
