// Stand-in for Unity IAP: products a test makes, a JSON decoder, a store that never sells.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

namespace UnityEngine.Purchasing
{
    public class ProductDefinition { public string id; }

    public class ProductMetadata { public string localizedPriceString, isoCurrencyCode; public decimal localizedPrice; }

    /// <summary>Only a test makes a bought one.</summary>
    public class Product
    {
        public readonly ProductDefinition definition;
        public readonly ProductMetadata metadata;
        public readonly string receipt;

        public Product(string id, string priceString, string currency, decimal price, string receipt)
        {
            definition = new ProductDefinition { id = id };
            metadata = new ProductMetadata { localizedPriceString = priceString, isoCurrencyCode = currency, localizedPrice = price };
            this.receipt = receipt;
        }
    }

    public static class MiniJson
    {
        /// <summary>Numbers as long or double; null for bad JSON.</summary>
        public static object JsonDecode(string json)
        {
            if (string.IsNullOrEmpty(json)) return null;
            try { using (JsonDocument doc = JsonDocument.Parse(json)) return Convert(doc.RootElement); }
            catch (JsonException) { return null; }
        }

        static object Convert(JsonElement e) => e.ValueKind switch
        {
            JsonValueKind.Object => e.EnumerateObject().ToDictionary(p => p.Name, p => Convert(p.Value)),
            JsonValueKind.Array => e.EnumerateArray().Select(Convert).ToList(),
            JsonValueKind.String => e.GetString(),
            JsonValueKind.Number => e.TryGetInt64(out long n) ? n : (object)e.GetDouble(),
            JsonValueKind.True => true,
            JsonValueKind.False => false,
            _ => null,
        };
    }

    public interface IAppleExtensions { void RestoreTransactions(Action<bool> callback); }

    public class CodelessIAPStoreListener : IAppleExtensions
    {
        public static readonly CodelessIAPStoreListener Instance = new();
        /// <summary>
        /// Returns the listener itself rather than a store's extension provider, so GetExtension
        /// resolves only what this class implements.
        /// </summary>
        public CodelessIAPStoreListener ExtensionProvider => this;
        public T GetExtension<T>() where T : class => this as T;

        /// <summary>Nothing was ever bought here: nothing to restore.</summary>
        public void RestoreTransactions(Action<bool> callback) => callback(false);
    }
}
