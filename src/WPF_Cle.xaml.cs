/*
 * Activation-key dialog plus a bindable product row type. The dialog checks the key through
 * Connexion, reads the product name and available tokens, then takes all tokens for the key. Only
 * when every step passes does it set DialogResult to true, leaving the key, name and count in its
 * read-only properties. The wait window runs during the service calls and is closed before each
 * message box. Prod holds a name and a token count as text, raises change notifications and can
 * roll back edits.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;

namespace TorviVio
{
    /// <summary>
    /// Interaction logic for WPF_Cle.xaml
    /// </summary>
    public partial class WPF_Cle : Window
    {
        #region Fields
        /// <summary>
        /// These properties are filled once the key passes VerifCle, before the later checks run,
        /// so read them only after ShowDialog returned true.
        /// </summary>
        public string strCle { get; private set; }
        public string strProductName { get; private set; }
        public int iJetonAchete { get; private set; }

        string strCodeClient = String.Empty;
        #endregion

        #region Construction

        public WPF_Cle(String _strCodeClient)
        {
            strCodeClient = _strCodeClient;

            // Prepares the service client before any button can be clicked.
            Connexion.Initialize();
            
            InitializeComponent();
                      
        }
        #endregion

        private void btn_Cancel_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            Close();
        }

        private void btn_Valide_Click(object sender, RoutedEventArgs e)
        {
            // Only the exact empty string is refused here; a key made only of whitespace still
            // goes to the service.
            if (txtBx_Cle.Text == "")
            {
                MessageBox.Show("Veuillez saisir une clé d'activation.",
                    "Erreur",
                    MessageBoxButton.OK,
                    MessageBoxImage.Hand);

                return;
            }

            Gest_Attente.ThreadStartingPoint();

            // Each failing branch closes the wait window, shows its message and clears the text
            // box, leaving the dialog open for another try.
            if (Connexion.VerifCle(strCodeClient, txtBx_Cle.Text))
            {
                strCle = txtBx_Cle.Text;

                Tuple<string, int> tplRetour = Connexion.GetInfoProduit(strCodeClient, strCle);

                // A missing tuple, which means an unknown key or a failed call, or a count of -1
                // is reported as a product error.
                if ((tplRetour != null) && tplRetour.Item2 != -1)
                {
                    strProductName = tplRetour.Item1;
                    iJetonAchete = tplRetour.Item2;

                    // Tokens are taken only after the product and its count were read, so
                    // iJetonAchete holds the count that was available before they were taken.
                    if (Connexion.PrendTousJetons(strCodeClient, strCle))
                    {
                        Gest_Attente.AbortThread();

                        MessageBox.Show("Clé d'activation Valide.",
                            "Ajout Produit",
                            MessageBoxButton.OK,
                            MessageBoxImage.Asterisk);

                        // On a window opened with ShowDialog, setting DialogResult already closes
                        // it.
                        DialogResult = true;

                        Close();
                    }
                    else
                    {
                        Gest_Attente.AbortThread();

                        MessageBox.Show("Erreur Jeton.\n Contactez votre revendeur pour vérifier vos jetons disponibles",
                                "Erreur",
                                MessageBoxButton.OK,
                                MessageBoxImage.Hand);

                        txtBx_Cle.Text = string.Empty;

                        return;
                    }

                }
                else
                {
                    Gest_Attente.AbortThread();

                    MessageBox.Show("Erreur Produit.\n Vérifiez que le produit n'a déjà été saisi.",
                            "Erreur",
                            MessageBoxButton.OK,
                            MessageBoxImage.Hand);

                    txtBx_Cle.Text = string.Empty;
                    
                    return;
                }                
            }
            else
            {
                Gest_Attente.AbortThread();

                MessageBox.Show("Clé d'activation non Valide",
                    "Erreur",
                    MessageBoxButton.OK,
                    MessageBoxImage.Hand);

                txtBx_Cle.Text = string.Empty;
                return;
            }            
        }
    }
    #region classProduct
    /// <summary>
    /// Row model for product lists: Nom is the product name and JAchete is the token count kept as
    /// text. Each setter raises PropertyChanged only when the value actually changes.
    /// </summary>
    public class Prod : INotifyPropertyChanged, IEditableObject
    {
        private string m_Nom = string.Empty;
        private string m_JAchete = string.Empty;

        private Prod temp_Prod = null;
        private bool m_Editing = false;

        /// <summary>
        /// The count is stored as its decimal string; for example, 5 becomes "5".
        /// </summary>
        public Prod(string Name, int iAchat)
        {
            Nom = Name;
            JAchete = iAchat.ToString();
        }

        public String Nom
        {
            get
            {
                return m_Nom;
            }
            set
            {
                if (value != m_Nom)
                {
                    m_Nom = value;
                    NotifyPropertyChanged("Nom");
                }
            }
        }

        public String JAchete
        {
            get
            {
                return m_JAchete;
            }
            set
            {
                if (value != m_JAchete)
                {
                    m_JAchete = value;
                    NotifyPropertyChanged("JAchete");
                }
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        private void NotifyPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Takes a shallow snapshot of the current values. A second BeginEdit during an edit keeps
        /// the first snapshot, so CancelEdit restores the values from when editing began.
        /// </summary>
        public void BeginEdit()
        {
            if (!m_Editing)
            {
                temp_Prod = this.MemberwiseClone() as Prod;
                m_Editing = true;
            }
        }

        /// <summary>
        /// Writes the old values back through the setters, so bindings are notified of the restored
        /// values.
        /// </summary>
        public void CancelEdit()
        {
            if (m_Editing)
            {
                this.Nom = temp_Prod.Nom;
                this.JAchete = temp_Prod.JAchete;
                m_Editing = false;
            }
        }

        /// <summary>
        /// Commits by dropping the snapshot; without an edit in progress it does nothing.
        /// </summary>
        public void EndEdit()
        {
            if (m_Editing)
            {
                temp_Prod = null;
                m_Editing = false;
            }
        }

    }
    #endregion
}
