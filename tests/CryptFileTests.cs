/*
 * Checks that CryptFile encryption round-trips between separate instances, and that Decrypt
 * returns an empty string rather than throwing on corrupted ciphertext.
 */
using System;
using TorviVio;
using Xunit;

namespace TorviVio.Tests
{
    public class CryptFileTests
    {
        [Fact]
        public void TextEncryptedByOneInstanceDecryptsInAnother()
        {
            // Quotes, backslashes and accented characters make the round trip cover escaping and
            // non-ASCII encoding.
            string text = "<Contenu><Info User=\"POSTE\" Path=\"C:\\ATL_Licences.lic\" Code_Client=\"C001\" />"
                + "<Produits><Produit><Nom>Clé é</Nom><Cle>K-1</Cle><JetonAchete>10</JetonAchete>"
                + "<JetonDispo>4</JetonDispo></Produit></Produits></Contenu>";

            string encrypted = new CryptFile().Encrypt(text);

            Assert.NotEqual(text, encrypted);
            // A fresh instance and a trailing newline must still decrypt, so no per-instance state
            // is needed and surrounding whitespace is tolerated.
            Assert.Equal(text, new CryptFile().Decrypt(encrypted + Environment.NewLine));
        }

        [Fact]
        public void AlteredCipherTextDecryptsToEmpty()
        {
            byte[] bytes = Convert.FromBase64String(new CryptFile().Encrypt("<Contenu />"));
            // XOR with 0x5A changes bits in the final ciphertext byte, after the Base64 decode of
            // the encrypted output.
            bytes[bytes.Length - 1] ^= 0x5A;

            Assert.Equal(String.Empty, new CryptFile().Decrypt(Convert.ToBase64String(bytes)));
        }
    }
}
