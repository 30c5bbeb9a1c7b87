/*
 * Groups the application's error dialogs. Each method shows one modal message box with an OK
 * button, a hand icon and fixed French text, and returns once the user closes it. Callers use
 * these methods to report licence-file, connection, client-code and activation-key errors.
 */
using System.Windows;

namespace TorviVio
{
    public static class Messages
    {
        public static void ErreurLicence()
        {
            MessageBox.Show("Erreur fichier Licence. Contactez votre revendeur.", "Erreur Fichier", MessageBoxButton.OK, MessageBoxImage.Hand);
        }
        /// <summary>
        /// Every Connexion method shows this box when a service call throws.
        /// </summary>
        public static void ErreurConnexion()
        {
            MessageBox.Show("Problème de connexion au serveur de licence.\nContacter votre administrateur réseau.", "Erreur Connexion", MessageBoxButton.OK, MessageBoxImage.Hand);
        }
        public static void ErreurFichierLicence()
        {
            MessageBox.Show("Licence Serveur est non valide. Contactez votre revendeur.", "Nordvale", MessageBoxButton.OK, MessageBoxImage.Hand);
        }
        public static void ErreurClient()
        {
            MessageBox.Show("Le code client du fichier licence est inconnu.\nContactez votre revendeur.", "Erreur Client",
                    MessageBoxButton.OK, MessageBoxImage.Hand);
        }
        public static void ErreurCle()
        {
            MessageBox.Show("La clé d'activation du fichier licence est inconnu.\nContactez votre revendeur.", "Erreur Clé Activation", MessageBoxButton.OK, MessageBoxImage.Hand);
        }
    }
}
