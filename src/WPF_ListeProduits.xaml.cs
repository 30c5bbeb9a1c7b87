/*
 * Product list window: on construction it fetches the client's products and their available token
 * counts, wraps each pair in a Prod and binds the collection to the list view, with the wait
 * window shown during the fetch. A failure leaves an empty or partial list, and this window raises
 * no error of its own.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Collections.ObjectModel;

namespace TorviVio
{
    /// <summary>
    /// Interaction logic for WPF_ListeProduits.xaml
    /// </summary>
    public partial class WPF_ListeProduits : Window
    {
        #region Fields
        public ObservableCollection<Prod> lstprod { get; private set; }
        string strCodeClient = String.Empty;
        #endregion

        #region Construction

        public WPF_ListeProduits(String _strCodeClient)
        {
            strCodeClient = _strCodeClient;
            InitializeComponent();
            
            Initialize();            
        }
        #endregion

        void Initialize()
        {
            Gest_Attente.ThreadStartingPoint();

            List<Tuple<string, int>> liste = new List<Tuple<string, int>>();

            try
            {
                Connexion.Initialize();
                // Connexion already catches service errors and returns the partial list; this
                // catch covers exceptions from Initialize, in which case the list stays empty.
                liste.AddRange(Connexion.GetProduits(strCodeClient));
            }
            catch (Exception)
            {
            }

            lstprod = new ObservableCollection<Prod>();

            foreach (var prd in liste)
            {
                lstprod.Add(new Prod(prd.Item1, prd.Item2));
            }
            
            // Clearing ItemsSource first makes the view rebind even if it already pointed at a
            // collection.
            lstView_Produits.ItemsSource = null;
            lstView_Produits.ItemsSource = lstprod;

            Gest_Attente.AbortThread();

        }

      
        private void btn_Close_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
