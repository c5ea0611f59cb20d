// Stand-ins for the Tenjin analytics SDK and TapticPlugin (vibration): calls are recorded and logged.
using System.Collections.Generic;
using UnityEngine;

public static class Tenjin
{
    public static readonly BaseTenjin Instance = new();
    public static BaseTenjin getInstance(string apiKey) => Instance;
}

public class BaseTenjin
{
    public readonly List<(string productId, string currencyCode, int quantity, double unitPrice, string transactionId, string receipt, string signature)> Transactions = new();

    public void Transaction(string productId, string currencyCode, int quantity, double unitPrice, string transactionId, string receipt, string signature)
    {
        // The purchase is only kept in Transactions and logged, while the Tenjin SDK reports it to
        // its service.
        Transactions.Add((productId, currencyCode, quantity, unitPrice, transactionId, receipt, signature));
        Debug.Log("Tenjin transaction " + productId + " " + unitPrice + " " + currencyCode);
    }
}

namespace TapticPlugin
{
    public enum ImpactFeedback { Light, Midium, Heavy }

    public static class TapticManager
    {
        public static readonly List<ImpactFeedback> Impacts = new();

        public static void Impact(ImpactFeedback feedback)
        {
            Impacts.Add(feedback);
            Debug.Log("Taptic impact " + feedback);
        }
    }
}
