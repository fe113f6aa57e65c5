/*
 * Lists the in-app products by key for Unity Purchasing. Every read of Products builds a new list
 * of six crystal pack entries and one no_ads entry, each with a ProductType.
 */
using System.Collections.Generic;
using UnityEngine.Purchasing;

namespace HamsterZombies.Purchases
{
    public class ProductInfo
    {
        public string Key;
        public string Cost;
        /// <summary>
        /// Defaults to NonConsumable, so every entry that sets no type keeps this value.
        /// </summary>
        public ProductType ProductType = ProductType.NonConsumable;
    }

    public static class ProductsDetails
    {
        /// <summary>
        /// Each get returns a new list, so a caller can change its copy without affecting lists
        /// returned to other callers.
        /// </summary>
        public static List<ProductInfo> Products
        {
            get
            {
                List<ProductInfo> products = new List<ProductInfo>();
                products.Add(new ProductInfo { Key = "crystal_pack1" });
                products.Add(new ProductInfo { Key = "crystal_pack2" });
                products.Add(new ProductInfo { Key = "crystal_pack3" });
                products.Add(new ProductInfo { Key = "crystal_pack4" });
                products.Add(new ProductInfo { Key = "crystal_pack5" });
                products.Add(new ProductInfo { Key = "crystal_pack6" });
                products.Add(new ProductInfo { Key = "no_ads", ProductType = ProductType.NonConsumable });
                return products;
            }
        }
    }
}
