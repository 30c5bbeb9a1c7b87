/*
 * Client-code dialog: the entered code is checked with the licence service while the wait window
 * shows. On success the code is kept in strCodeClient and DialogResult becomes true. The
 * constructor routes assembly resolution to Connexion's resolver and initializes the shared
 * service client, so the embedded service assembly can be found when later code needs it.
 */
using System;
using System.IO;
using System.Windows.Threading;
using System.Reflection;
using System.Security.Cryptography;
using System.Windows;
using System.Windows.Controls;

namespace TorviVio
{
    /// <summary>
    /// Interaction logic for WPF_Client.xaml
    /// </summary>
    public partial class WPF_Client : Window
    {
        #region Fields
        /// <summary>
        /// Stays empty unless validation succeeded; callers read it after the dialog closes.
        /// </summary>
        public String strCodeClient = "";
        #endregion

        #region Construction

        public WPF_Client()
        {
            InitializeComponent();

            // This handler is added on every construction, separately from the one
            // Connexion.Initialize registers, so both answer the same requests with the same
            // cached assembly.
            AppDomain.CurrentDomain.AssemblyResolve +=
                            new ResolveEventHandler(CurDomain_AsmResolve);

            Connexion.Initialize();
        }
        #endregion

        /// <summary>
        /// Forwards to Connexion, which loads and caches the embedded assembly and matches it by
        /// simple name.
        /// </summary>
        System.Reflection.Assembly CurDomain_AsmResolve(object sender, ResolveEventArgs args)
        {
            return Connexion.CurDomain_AsmResolve(sender, args);
        }

        /// <summary>
        /// Performs the same embedded-resource load as Connexion.Load, but without caching, so each
        /// call loads the bytes again.
        /// </summary>
        public static Assembly Load()
        {
            byte[] ba = null;
            String resName = "TorviVio.WebZalnevex.dll";

            Assembly asm = Assembly.GetExecutingAssembly();

            using (Stream stm = asm.GetManifestResourceStream(resName))
            {
                ba = new byte[(int)stm.Length];
                stm.Read(ba, 0, (int)stm.Length);
                return Assembly.Load(ba);
            }
        }

        private void btn_Cancel_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            Close();
        }

        private void btn_Valide_Click(object sender, RoutedEventArgs e)
        {
            if (txtBx_CodeClient.Text == "")
            {
                MessageBox.Show("Veuillez saisir votre code client.",
                    "Erreur",
                    MessageBoxButton.OK,
                    MessageBoxImage.Hand);

                return;
            }

            Gest_Attente.ThreadStartingPoint();

            if (Connexion.VerifClient(txtBx_CodeClient.Text))
            {
                Gest_Attente.AbortThread();

                MessageBox.Show("Code client Valide.",
                    "Creation Fichier",
                    MessageBoxButton.OK,
                    MessageBoxImage.Asterisk);

                // DialogResult is set before strCodeClient is assigned. The code is still in place
                // when the caller reads it, because ShowDialog returns only after this handler
                // finishes.
                DialogResult = true;

                strCodeClient = txtBx_CodeClient.Text;

                Close();
            }
            else
            {
                Gest_Attente.AbortThread();

                MessageBox.Show("Code client non Valide",
                    "Erreur",
                    MessageBoxButton.OK,
                    MessageBoxImage.Hand);

                txtBx_CodeClient.Text = string.Empty;
                return;
            }            
        }
    }
}
