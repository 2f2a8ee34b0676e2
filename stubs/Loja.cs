// Stand-in for the app store: it answers unpaid. It holds the supporter items bought, none unless
// a test's own call adds one, and a purchase asked through it does not go through.
using System.Collections.Generic;
using UnityEngine;

namespace Stores
{
    public static class Loja
    {
        public static readonly HashSet<string> comprados = new HashSet<string>();

        public static bool Comprado(string produto) => comprados.Contains(produto);

        public static void Comprar(string produto) => Debug.Log("Store: the purchase of " + produto + " did not go through");
    }
}
