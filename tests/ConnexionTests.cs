/*
 * Checks that Connexion.CurDomain_AsmResolve returns the embedded WebZalnevex assembly for its
 * full or bare name, and returns null for any other name.
 */
using System;
using System.Reflection;
using TorviVio;
using Xunit;

namespace TorviVio.Tests
{
    public class ConnexionTests
    {
        [Fact]
        public void AssemblyResolveAnswersOnlyTheEmbeddedClientAlwaysWithOneCopy()
        {
            Assembly first = Connexion.CurDomain_AsmResolve(null, new ResolveEventArgs("WebZalnevex, Version=1.0.0.0"));

            Assert.Equal("WebZalnevex", first.GetName().Name);
            // Assert.Same requires the bare-name request to return the very instance from the
            // first call, not a second load.
            Assert.Same(first, Connexion.CurDomain_AsmResolve(null, new ResolveEventArgs("WebZalnevex")));
            Assert.Null(Connexion.CurDomain_AsmResolve(null, new ResolveEventArgs("TorviVio.resources, Culture=fr")));
        }
    }
}
