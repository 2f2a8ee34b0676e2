// Stand-in for the ban server that ProtonConstantes.ChecaBan asks: it holds the banned users, none
// unless a test's own call adds one.
using System.Collections.Generic;

public static class ServidorBan
{
    public static readonly HashSet<string> banidos = new HashSet<string>();

    public static bool EstaBanido(string usuario) => banidos.Contains(usuario);
}
