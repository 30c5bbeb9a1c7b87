/*
 * Keeps a list of licensed products in an encrypted XML file, ATL_Licences.lic, stored next to the
 * executable, and shows it in a data grid bound to lstProducts. At start-up, Starting either asks
 * for a client code and creates the file, or it decrypts the existing file and checks it against
 * the machine name, its own path and Connexion.VerifClient before filling the grid. The add,
 * remove and update handlers first change the in-memory collection, then call a helper that
 * re-reads, decrypts, parses, edits and re-encrypts the whole file, so each file edit starts from
 * what is on disk. strCodeClient and strPathFile are set by Starting and shared by every handler.
 * Produit holds one grid row, keeps its token counts as strings and can undo an edit from a
 * shallow copy.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Xml.Linq;

namespace TorviVio
{
    /// <summary>
    /// Logique d'interaction pour WPF_Serveur.xaml
    /// </summary>
    public partial class WPF_Serveur : Window
    {
        /// <summary>
        /// One CryptFile instance decrypts on every read and encrypts on every write, so any new
        /// access to the licence file must go through it for the file to stay readable.
        /// </summary>
        private CryptFile crypt;
        /// <summary>
        /// Several handlers replace this collection with a new one instead of editing it in place,
        /// then reset dataGrid.ItemsSource, so a reference kept to an older collection will not see
        /// later changes.
        /// </summary>
        public ObservableCollection<Produit> lstProducts
        {
            get;
            private set;
        }

        /// <summary>
        /// Stays empty until Starting gets it from the client dialog or from a checked file; it is
        /// sent to Connexion and to child windows and appended to lbl_Client.
        /// </summary>
        private string strCodeClient = "";
        /// <summary>
        /// Full path of the licence file that every add, remove and update writes to; only Starting
        /// sets it.
        /// </summary>
        private string strPathFile = "";

        public WPF_Serveur()
        {
            
            // Must run first, because the constructor and Starting use dataGrid and lbl_Client
            // from the XAML.
            InitializeComponent();

            // The handler answers a failed resolve of the embedded assembly's name alone, always
            // with the one copy that Connexion loads.
            AppDomain.CurrentDomain.AssemblyResolve += new ResolveEventHandler(CurDomain_AsmResolve);

            // Both are created before Starting, since LoadLicenceFile decrypts with crypt and
            // Starting reads lstProducts.Count.
            crypt = new CryptFile();
            lstProducts = new ObservableCollection<Produit>();
            // Binding now means an empty grid is shown when Starting stops early, for example when
            // the client dialog is cancelled.
            dataGrid.ItemsSource = lstProducts;

            // Starting can close this window through LoadLicenceFile while the constructor is
            // still running.
            Starting();
        }

        private System.Reflection.Assembly CurDomain_AsmResolve(object sender, ResolveEventArgs args)
        {
            // Forwards to Connexion so that resolving the embedded assembly stays in one place.
            return Connexion.CurDomain_AsmResolve(sender, args);
        }

        /// <summary>
        /// Reads the whole embedded resource into memory and loads the assembly from that byte
        /// array, so no DLL file is needed on disk. If the resource name is not found,
        /// GetManifestResourceStream returns null and the next line throws NullReferenceException.
        /// </summary>
        public static System.Reflection.Assembly Load()
        {
            //charger une dll intégrée en ressource.
            byte[] assemblyData = null;
            // A manifest resource name is the default namespace followed by the file name, so this
            // string has to change if either of them changes.
            string resourceName = "TorviVio.WebZalnevex.dll";
            System.Reflection.Assembly asm = System.Reflection.Assembly.GetExecutingAssembly();
            using (Stream stream = asm.GetManifestResourceStream(resourceName))
            {
                assemblyData = new Byte[stream.Length];
                // The buffer size comes from stream.Length cast to Int32, so the resource has to
                // fit in one array.
                stream.Read(assemblyData, 0, (Int32)stream.Length);
                return System.Reflection.Assembly.Load(assemblyData);
            }
        }



        /// <summary>
        /// Méthode permettant de vérifier l'existence d'un fichier de licences.
        /// Si le fichier n'existe pas, récupération de la clé client
        /// Sinon, lecture du fichier xml des licences.
        /// </summary>

        private void Starting()
        {
            // The licence file is searched for only in the executable's own folder, not in the
            // working directory.
            string path = System.IO.Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            string[] fileEntries = Directory.GetFiles(path, @"ATL_Licences.lic");
            if (fileEntries.Count() == 0)
            {
                // Première utilisation -> demande du code client.
                WPF_Client window = new WPF_Client();
                window.ShowDialog();
                // When the dialog is cancelled, no file is created, strPathFile stays empty and
                // the method returns before Gest_Attente.AbortThread.
                if (window.DialogResult != true) return;

                strCodeClient = window.strCodeClient;
                lbl_Client.Text += strCodeClient;
                // This full path is written into the file by CreateXmlFile and compared again at
                // every later start by LoadLicenceFile.
                strPathFile = System.IO.Path.Combine(path, "ATL_Licences.lic");

                // On first use the file holds no product, so the grid stays disabled until
                // btn_Add_Click adds the first one.
                CreateXmlFile(strPathFile);
            }
            else
            {
                // The wait indicator covers the decryption and the online check in LoadLicenceFile
                // and is stopped at the end of this method.
                Gest_Attente.ThreadStartingPoint();
                //Le fichier existe déjà, on le lit pour récupérer les infos
                LoadLicenceFile(fileEntries.First());
                // lstProducts has been replaced by LoadLicenceFile by now, so this count is the
                // number of Produit elements read from the file.
                if (lstProducts.Count > 0)
                    dataGrid.IsEnabled = true;

            }
            // Reached after both branches, including the new-file branch, where no indicator was
            // started.
            Gest_Attente.AbortThread();
        }

        private void LoadLicenceFile(string strlicencePath)
        {
            // iNomPath and user receive the Path and User attributes that CreateXmlFile wrote.
            string text = "", iNomPath = "", user = "";

            using (StreamReader sr = new StreamReader(strlicencePath))
            {
                // The whole file is one encrypted string; once decrypted, it must be the XML built
                // by CreateXmlFile and extended by AddProduct.
                text = crypt.Decrypt(sr.ReadToEnd());
                sr.Close();
            }



            // XDocument.Parse throws XmlException when the decrypted text is not XML, and nothing
            // in this method catches it.
            XDocument doc = XDocument.Parse(text);


            // Elt Info
            XElement eltInfo = doc.Descendants("Info").First();          // Elt <Info> du document
            iNomPath = eltInfo.Attribute("Path").Value;              // Récupère l'attribut "Path" de l'Xelement <Info>
            user = eltInfo.Attribute("User").Value;                  // Récupère l'attribut "User" de l'Xelement <Info>
            string code = eltInfo.Attribute("Code_Client").Value;                  // Récupère l'attribut "Code_Client" de l'Xelement <Info>

            // Ties the file to both its location and the computer: a copy moved to another folder
            // or another machine changes either the path or Environment.MachineName and takes this
            // error branch. The string comparison is ordinal, so the same path written with
            // different letter case also fails.
            if (strlicencePath != iNomPath || user != Environment.MachineName)
            {                
                Messages.ErreurFichierLicence();
                this.Close();
                return;
            }

            // Connexion.Initialize runs before any other Connexion call here, as it does in
            // RemoveProduct and btn_maj_Click; both failure paths show the same message and close
            // the window.
            Connexion.Initialize();
            if (!Connexion.VerifClient(code))
            {                
                Messages.ErreurFichierLicence();
                this.Close();
                return;

            }

            // The fields are set only after both checks pass, so a rejected file leaves
            // strCodeClient and strPathFile empty.
            strCodeClient = code;
            lbl_Client.Text += strCodeClient;
            strPathFile = strlicencePath;



            // Descendants collects every Produit element in the document, wherever it is nested.
            List<XElement> myList = doc.Descendants("Produit").ToList();
            // Replaces the collection created in the constructor, which is why ItemsSource is
            // reset at the end.
            lstProducts = new ObservableCollection<Produit>();

            foreach (XElement el in myList)
            {
                // Elt Nom Produit
                XElement eltName = el.Element("Nom");

                // Elt Cle Activation
                XElement eltCle = el.Element("Cle");

                // Elt Jeton achetés
                XElement eltJAchat = el.Element("JetonAchete");
                int iAchat = 0;
                // TryParse leaves 0 when the text is not a number, so a damaged count reads as
                // zero instead of throwing; a missing JetonAchete element makes eltJAchat null and
                // throws before this point.
                int.TryParse(eltJAchat.Value, out iAchat);

                // Elt Jeton Dispo
                XElement eltJDispo = el.Element("JetonDispo");
                int iDispo = 0;
                int.TryParse(eltJDispo.Value, out iDispo);

                // Used tokens are not stored in the file but derived: JetonAchete 10 and
                // JetonDispo 7 give 3 used.
                int iUse = iAchat - iDispo;
                
                Produit product = new Produit(eltName.Value, eltCle.Value, iAchat, iUse,iDispo);
                lstProducts.Add(product);

            }
            // Setting ItemsSource to null first makes the grid drop the old collection before
            // binding the new one.
            dataGrid.ItemsSource = null;
            dataGrid.ItemsSource = lstProducts;

        }

        /// <summary>
        /// Matches on the product name alone, anywhere in the document; the key is not compared. An
        /// exception raised by the query is swallowed and reported as not found.
        /// </summary>
        private bool ProductExist(XDocument doc, string strName)
        {
            int iResult = 0;
            IEnumerable<XElement> lstNom;
            try
            {
                // Controle si pas déja le même produit sous le même numero d'enregistrement.
                lstNom = doc.Descendants("Nom").
                Where(el => el.Value == strName);
                iResult = lstNom.Count();
            }
            catch (Exception) { }
            return iResult > 0;
        }

        /// <summary>
        /// Removes only the first Produit whose Nom matches. Tokens for that key are returned
        /// through Connexion before the file is written, and any exception from Connexion is
        /// ignored, so the local removal is saved even when the server call fails.
        /// </summary>
        private void RemoveProduct(string strPath, string strProductName, string strKey)
        {
            string text = "";
            using (StreamReader sr = new StreamReader(strPath))
            {
                text = crypt.Decrypt(sr.ReadToEnd());
                sr.Close();
            }

            XDocument doc = XDocument.Parse(text);

            if (ProductExist(doc, strProductName))
            {
                XElement eltContenu = doc.Element("Contenu");
                XElement eltProduits = eltContenu.Element("Produits");
                IEnumerable<XElement> lstProduit = doc.Descendants("Nom").
                    Where(el => el.Value == strProductName).Select(el => el.Parent);
                // Each matching Nom was mapped to its parent, so this detaches the whole Produit
                // element, including its key and counters.
                lstProduit.First().Remove();

                try
                {
                    Connexion.Initialize();
                    Connexion.RendTousJetons(strCodeClient, strKey);
                }
                catch (Exception) { }


                // StreamWriter on an existing path overwrites it from the start, so the whole
                // re-encrypted document replaces the old content.
                using (StreamWriter writer = new StreamWriter(strPath))
                {
                    string txt = crypt.Encrypt(doc.ToString());
                    writer.WriteLine(txt);
                    writer.Close();
                }
            }
        }

        /// <summary>
        /// Expects the root Contenu with a Produits child, as CreateXmlFile builds it; without
        /// them, eltProduits is null and Add throws. When a product with the same name is already
        /// in the file, the method writes nothing and gives the caller no sign of it.
        /// </summary>
        private void AddProduct(string strPath, string strNameProduct, string strkey, int iJetonAchete)
        {                        
            string text = "";

            using (StreamReader sr = new StreamReader(strPath))
            {
                text = crypt.Decrypt(sr.ReadToEnd());
                sr.Close();
            }

            XDocument doc = XDocument.Parse(text);

            if (!ProductExist(doc, strNameProduct))
            {

                // création des éléments pour l'ajout
                XElement eltContenu = doc.Element("Contenu");
                XElement eltProduits = eltContenu.Element("Produits");

                // Elt Nom
                XElement eltNom = new XElement("Nom");
                eltNom.Value = strNameProduct;

                // Elt Cle
                XElement eltCle = new XElement("Cle");
                eltCle.Value = strkey;

                // Elt Jeton Acheté
                XElement eltJtAchat = new XElement("JetonAchete");
                eltJtAchat.Value = iJetonAchete.ToString();

                // Elt Jeton Disponible
                XElement eltJtDispo = new XElement("JetonDispo");
                // A new product starts with every bought token available: 5 bought gives
                // JetonDispo 5, which LoadLicenceFile reads back as 0 used.
                eltJtDispo.Value = iJetonAchete.ToString();

                // Ajout des éléments enfants pour l'XElement Produit
                eltProduits.Add(new XElement("Produit", eltNom, eltCle, eltJtAchat, eltJtDispo));

                using (StreamWriter writer = new StreamWriter(strPath))
                {
                    string txt = crypt.Encrypt(doc.ToString());
                    writer.WriteLine(txt);
                    writer.Close();
                }
            }
        }

        /// <summary>
        /// Changes only the two counters of the first product with that name; the name and key
        /// stay, and an unknown name leaves the file untouched.
        /// </summary>
        private void MAJ_Product(string strPath, string strNameProduct, string strkey, int iJetonAchete, int iJetonUtilise)
        {           
            string text = "";

            using (StreamReader sr = new StreamReader(strPath))
            {
                text = crypt.Decrypt(sr.ReadToEnd());
                sr.Close();
            }

            XDocument doc = XDocument.Parse(text);

            if (ProductExist(doc, strNameProduct))
            {

                IEnumerable<XElement> lstProduit = doc.Descendants("Nom").Where(el => el.Value == strNameProduct).Select(el => el.Parent);
                XElement el = lstProduit.First();

                // Maj JetAchat
                XElement eltJAchat = el.Descendants("JetonAchete").First();
                eltJAchat.Value = iJetonAchete.ToString();

                // Maj JetDispo
                XElement eltJDispo = el.Descendants("JetonDispo").First();
                // The file stores available tokens, not used ones: 12 bought and 3 used give
                // JetonDispo 9, and the next load computes 12 - 9 = 3 used again.
                eltJDispo.Value = (iJetonAchete - iJetonUtilise).ToString();


                using (StreamWriter writer = new StreamWriter(strPath))
                {
                    string txt = crypt.Encrypt(doc.ToString());
                    writer.WriteLine(txt);
                    writer.Close();
                }
            }
        }

        /// <summary>
        /// Builds the empty skeleton with the machine name, this path and the current
        /// strCodeClient, so strCodeClient must be set before this call.
        /// </summary>
        private void CreateXmlFile(string path)
        {
            XDocument doc = new XDocument();

            // LoadLicenceFile compares this value with Environment.MachineName on every later
            // start.
            string user = Environment.MachineName;
            XAttribute eltUser = new XAttribute("User", user);
            XAttribute eltPath = new XAttribute("Path", path);
            XAttribute eltCode = new XAttribute("Code_Client", strCodeClient);
            XElement eltinfo = new XElement("Info", eltUser, eltPath, eltCode);
            XElement eltProd = new XElement("Produits");


            // The result is Contenu holding Info with User, Path and Code_Client attributes, plus
            // an empty Produits, which is the layout AddProduct, RemoveProduct and MAJ_Product
            // navigate.
            doc.Add(new XElement("Contenu", eltinfo, eltProd));
            // Create the file.
            using (System.IO.FileStream fs = System.IO.File.Create(path))
            {

            }

            // File.Create above creates or truncates the file; this writer then writes the
            // encrypted document as one line.
            using (StreamWriter writer = new StreamWriter(path))
            {
                writer.WriteLine(crypt.Encrypt(doc.ToString()));
                writer.Close();
            }

        }

        #region Events

        /// <summary>
        /// Shows the Add_2 image while the dialog is open and puts Add_1 back afterwards, whether
        /// or not a product was added.
        /// </summary>
        private void btn_Add_Click(object sender, RoutedEventArgs e)
        {
            // En attente
            ImgAdd.Source = System.Windows.Interop.Imaging.CreateBitmapSourceFromHBitmap(Properties.Resources.Add_2.GetHbitmap(), IntPtr.Zero, Int32Rect.Empty, System.Windows.Media.Imaging.BitmapSizeOptions.FromEmptyOptions());

            // Affiche la fenêtre d'ajout de produit.
            WPF_Cle window = new WPF_Cle(strCodeClient);
            window.ShowDialog();

            if (window.DialogResult == true)
            {
                // Création d'un nouvel élément du dataGrid
                Produit product = new Produit(window.strProductName, window.strCle, window.iJetonAchete, 0, window.iJetonAchete);
                lstProducts.Add(product);
                dataGrid.ItemsSource = null;
                dataGrid.ItemsSource = lstProducts;

                // Enregistrement dans le fichier lic
                AddProduct(strPathFile, window.strProductName, window.strCle, window.iJetonAchete);
                // A count of 1 means this is the first product, the only case where the grid can
                // still be disabled from start-up.
                if (lstProducts.Count == 1)
                    dataGrid.IsEnabled = true;
            }
            // Image prête pour le prochain appel
            ImgAdd.Source = System.Windows.Interop.Imaging.CreateBitmapSourceFromHBitmap(Properties.Resources.Add_1.GetHbitmap(), IntPtr.Zero, Int32Rect.Empty, System.Windows.Media.Imaging.BitmapSizeOptions.FromEmptyOptions());
        }

        private void btn_Remove_Click(object sender, RoutedEventArgs e)
        {
            // En attente
            ImgRemove.Source = System.Windows.Interop.Imaging.CreateBitmapSourceFromHBitmap(Properties.Resources.Remove_2.GetHbitmap(), IntPtr.Zero, Int32Rect.Empty, System.Windows.Media.Imaging.BitmapSizeOptions.FromEmptyOptions());

            // Récupère le produit sélectioner du dataGrid
            Produit lineProd = dataGrid.SelectedItem as Produit;
            if (lineProd == null) // Si aucun produit sélectionné, affiche un message d'avertissement
                MessageBox.Show("Séléectionnez un produit à supprimer", "Avertissement", MessageBoxButton.OK, MessageBoxImage.Warning, MessageBoxResult.OK);
            else
            { // Sinon...
                // on demande une confirmation de suppression
                MessageBoxResult mbResult = MessageBox.Show("Vous souhaitez supprimer le produit suivant de votre serveur de licences :\n- " + lineProd.Nom, "Suppression produit", MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No);
                
                // Si oui...

                if (mbResult == MessageBoxResult.Yes)
                {
                    // On supprimer l'élément du dataGrid
                    ObservableCollection<Produit> lstTemp = new ObservableCollection<Produit>();
                    // Rebuilds the list without every row whose Nom equals the selected one, in
                    // line with the name-based match in RemoveProduct.
                    foreach (Produit p in lstProducts)
                    {
                        if (p.Nom != lineProd.Nom)
                            lstTemp.Add(p);
                    }

                    lstProducts = lstTemp;
                    dataGrid.ItemsSource = null;
                    dataGrid.ItemsSource = lstProducts;
                    // RemoveProduct receives the row's key, which it uses to return that product's
                    // tokens to the server.
                    RemoveProduct(strPathFile, lineProd.Nom, lineProd.Cle);
                    // Disables the grid once the last product is gone, mirroring the enabling step
                    // in btn_Add_Click.
                    if (lstProducts.Count == 0)
                        dataGrid.IsEnabled = false;

                }
            }

            // Image prête pour le prochain appel
            ImgRemove.Source = System.Windows.Interop.Imaging.CreateBitmapSourceFromHBitmap(Properties.Resources.Remove_1.GetHbitmap(), IntPtr.Zero, Int32Rect.Empty, System.Windows.Media.Imaging.BitmapSizeOptions.FromEmptyOptions());
        }

        /// <summary>
        /// Copies a value only when exactly one cell is selected; the column header text chooses
        /// the Produit property, so these case strings must match the XAML headers character for
        /// character, and any other header copies nothing.
        /// </summary>
        private void btn_CopyCell_Click(object sender, RoutedEventArgs e)
        {
            IList<DataGridCellInfo> selectedCells = dataGrid.SelectedCells;
            if (selectedCells.Count == 1)
            {
                // The column is taken from CurrentCell, while the row comes from the single
                // selected cell.
                string strHeader = dataGrid.CurrentCell.Column.Header.ToString();
                Produit p = selectedCells.First().Item as Produit;
                string copytxt = String.Empty;

                switch (strHeader)
                {
                    case "Nom du produit":
                        copytxt = p.Nom;
                        break;
                    case "Clé d'activation":
                        copytxt = p.Cle;
                        break;
                    case "Jetons Achetés":
                        copytxt = p.JAchete.ToString();
                        break;
                    case "Jetons Utilisés":
                        copytxt = p.JUtilise.ToString();
                        break;
                    case "Jetons Disponibles":
                        copytxt = p.JDispo.ToString();
                        break;
                    default:
                        return;
                        
                }


                Clipboard.SetText(copytxt);
            }
        }

        /// <summary>
        /// Opens the product list for this client code; the dialog result is not used.
        /// </summary>
        private void btn_lstProd_Click(object sender, RoutedEventArgs e)
        {
            // En attente
            ImgLst.Source = System.Windows.Interop.Imaging.CreateBitmapSourceFromHBitmap(Properties.Resources.Liste_2.GetHbitmap(), IntPtr.Zero, Int32Rect.Empty, System.Windows.Media.Imaging.BitmapSizeOptions.FromEmptyOptions());

            // Affiche la fenêtre des produits disponibles
            WPF_ListeProduits window = new WPF_ListeProduits(strCodeClient);
            window.ShowDialog();

            // Image prête pour le prochain appel 
            ImgLst.Source = System.Windows.Interop.Imaging.CreateBitmapSourceFromHBitmap(Properties.Resources.Liste_1.GetHbitmap(), IntPtr.Zero, Int32Rect.Empty, System.Windows.Media.Imaging.BitmapSizeOptions.FromEmptyOptions());

        }

        /// <summary>
        /// For each product, asks the server for the bought count, keeps the used count from the
        /// grid and derives the available count. Example: a row showing 10 bought and 4 used, with
        /// the server now reporting 15, becomes 15 bought, 4 used and 11 available, then the file
        /// is updated and the tokens are returned and taken again.
        /// </summary>
        private void btn_maj_Click(object sender, RoutedEventArgs e)
        {
            // En attente
            ImgMAJ.Source = System.Windows.Interop.Imaging.CreateBitmapSourceFromHBitmap(Properties.Resources.MAJ_2.GetHbitmap(), IntPtr.Zero, Int32Rect.Empty, System.Windows.Media.Imaging.BitmapSizeOptions.FromEmptyOptions());

            // Si au moins un produit dans le dataGrid, alors... On fait la maj
            if (lstProducts.Count > 0)
            {
                // Parcouir les licences
                Gest_Attente.ThreadStartingPoint();

                // Initialize runs once before the loop makes its calls to Connexion.
                Connexion.Initialize();

                ObservableCollection<Produit> lstMAJ = new ObservableCollection<Produit>();
                foreach (Produit p in lstProducts)
                {
                    int iJetons = Connexion.GetInfoJetonAchete(strCodeClient, p.Cle);
                    int iUse = 0;
                    // Produit stores counts as strings, so they are parsed back here; a
                    // non-numeric value counts as 0.
                    int.TryParse(p.JUtilise, out iUse);
                    Produit product = new Produit(p.Nom, p.Cle, iJetons, iUse, iJetons - iUse);
                    lstMAJ.Add(product);

                    int iJetonsOld = 0;
                    int.TryParse(p.JAchete, out iJetonsOld);

                    // si différent :
                    if (iJetons != iJetonsOld)
                    {

                        //     mise à jour dans le fichier local ,
                        MAJ_Product(strPathFile, p.Nom, p.Cle, iJetons, iUse);

                        //     évacuation des jetons consommés sur le serveur,
                        Connexion.RendTousJetons(strCodeClient, p.Cle);
                        // All tokens are returned first and only then taken again for the same
                        // key, so the two calls must keep this order.
                        Connexion.PrendTousJetons(strCodeClient, p.Cle);

                    }
                }
                // Mise à jour du datagrid
                lstProducts = lstMAJ;
                dataGrid.ItemsSource = null;
                dataGrid.ItemsSource = lstProducts;
                Gest_Attente.AbortThread();

            }
            // Image prête pour le prochain appel
            ImgMAJ.Source = System.Windows.Interop.Imaging.CreateBitmapSourceFromHBitmap(Properties.Resources.MAJ_1.GetHbitmap(), IntPtr.Zero, Int32Rect.Empty, System.Windows.Media.Imaging.BitmapSizeOptions.FromEmptyOptions());

        }

        private void btn_Close_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

#endregion




    }

    /// <summary>
    /// One grid row: all five values are kept as strings, the counts being converted once in the
    /// constructor. Each setter raises PropertyChanged only when the value really changes, and
    /// IEditableObject lets the grid undo a row edit from the snapshot taken in BeginEdit.
    /// </summary>
    public class Produit : System.ComponentModel.INotifyPropertyChanged, System.ComponentModel.IEditableObject
    {
        // Declare any local variables that we are going to use.
        private string m_Nom = string.Empty;
        private string m_Cle = string.Empty;
        private string m_JAchete = string.Empty;
        private string m_JUtilise = string.Empty;
        private string m_JDispo = string.Empty;
        private Produit temp_Produit = null;
        private bool m_Editing = false;

        /// <summary>
        /// Goes through the setters, but no handler is attached yet at construction, so no event
        /// reaches anyone.
        /// </summary>
        public Produit(string Name, string key, int iAchat, int iUse, int iDispo)
        {
            this.Nom = Name;
            this.Cle = key;
            this.JAchete = iAchat.ToString();
            this.JUtilise = iUse.ToString();
            this.JDispo = iDispo.ToString();

        }


        public string Nom
        {
            get
            {
                return this.m_Nom;
            }
            set
            {

                if (value != this.m_Nom)
                {
                    // Update the local variable.
                    this.m_Nom = value;
                    // And fire off that this property has changed
                    this.NotifyPropertyChanged("Nom");
                }
            }
        }

        public string Cle
        {
            get
            {
                return this.m_Cle;
            }
            set
            {

                if (value != this.m_Cle)
                {
                    // Update the local variable.
                    this.m_Cle = value;
                    // And fire off that this property has changed
                    this.NotifyPropertyChanged("Cle");
                }
            }
        }

        public string JAchete
        {
            get
            {
                return this.m_JAchete;
            }
            set
            {

                if (value != this.m_JAchete)
                {
                    // Update the local variable.
                    this.m_JAchete = value;
                    // And fire off that this property has changed
                    this.NotifyPropertyChanged("JAchete");
                }
            }
        }

        public string JUtilise
        {
            get
            {
                return this.m_JUtilise;
            }
            set
            {

                if (value != this.m_JUtilise)
                {
                    // Update the local variable.
                    this.m_JUtilise = value;
                    // And fire off that this property has changed
                    this.NotifyPropertyChanged("JUtilise");
                }
            }
        }

        public string JDispo
        {
            get
            {
                return this.m_JDispo;
            }
            set
            {

                if (value != this.m_JDispo)
                {
                    // Update the local variable.
                    this.m_JDispo = value;
                    // And fire off that this property has changed
                    this.NotifyPropertyChanged("JDispo");
                }
            }
        }


        // Declare the PropertyChanged event
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;


        // NotifyPropertyChanged will raise the PropertyChanged event, passing the
        // source property that is being updated.
        private void NotifyPropertyChanged(String propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }


        // Implements IEditableObject
        public void BeginEdit()
        {
            if (!this.m_Editing)
            {
                // MemberwiseClone is a shallow copy, which is enough because every copied value is
                // an immutable string; a second BeginEdit during an edit keeps the first snapshot.
                this.temp_Produit = this.MemberwiseClone() as Produit;
                this.m_Editing = true;
            }
        }

        // Implements IEditableObject
        public void CancelEdit()
        {
            if (this.m_Editing == true)
            {
                // Restoring through the setters raises PropertyChanged for each value that differs
                // from the snapshot, so the grid refreshes those cells.
                this.Nom = this.temp_Produit.Nom;
                this.Cle = this.temp_Produit.Cle;
                this.JAchete = this.temp_Produit.JAchete;
                this.JUtilise = this.temp_Produit.JUtilise;
                this.JDispo = this.temp_Produit.JDispo;
                this.m_Editing = false;
            }
        }

        // Implements IEditableObject
        public void EndEdit()
        {
            if (this.m_Editing == true)
            {
                // Keeps the edited values and drops the snapshot, so a later CancelEdit does
                // nothing until BeginEdit is called again.
                this.temp_Produit = null;
                this.m_Editing = false;
            }
        }        

    }
}
