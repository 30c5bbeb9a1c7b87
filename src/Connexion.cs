/*
 * Wraps a licence web service client as static helpers that check a client code, validate an
 * activation key, read product names and token counts, and take or return all tokens for a key.
 * Initialize must run first: it hooks assembly resolution so the service client's assembly is
 * loaded from an embedded resource, then creates the shared client that every other method uses.
 * Each service call is wrapped so that any exception closes the waiting window through
 * Gest_Attente, shows the connection error box and yields a neutral result: false, null, 0 or the
 * list built so far.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.IO;
using System.Windows;

namespace TorviVio
{
    internal static class Connexion
    {
        #region Initialisation

        /// <summary>
        /// Shared service client created by Initialize; while it is null, any call on it throws and
        /// falls into the catch path, which shows the connection error.
        /// </summary>
        private static ezalnevexl netConnexion;
        /// <summary>
        /// Embedded assembly cached on the first resolve request and reused for every later one.
        /// </summary>
        private static Assembly asmWeb;

        public static void Initialize()
        {
            // Removing before adding keeps a single subscription of this handler, because several
            // windows call Initialize.
            AppDomain.CurrentDomain.AssemblyResolve -= CurDomain_AsmResolve;
            AppDomain.CurrentDomain.AssemblyResolve +=
                        new ResolveEventHandler(CurDomain_AsmResolve);

            // Each call replaces any previous client with a fresh one.
            netConnexion = new ezalnevexl();
        }

        /// <summary>
        /// Compares only the simple name of the requested assembly with the embedded one, so
        /// version and culture are ignored; any other name gets null and the runtime keeps
        /// searching. The first request of any name triggers Load.
        /// </summary>
        internal static Assembly CurDomain_AsmResolve(object sender, ResolveEventArgs args)
        { 
            if (asmWeb == null)
                asmWeb = Load();
            return new AssemblyName(args.Name).Name == asmWeb.GetName().Name ? asmWeb : null;
        }

        /// <summary>
        /// Reads the whole manifest resource, named by its namespace-qualified file name, into a
        /// byte array and loads an assembly from those bytes. If the resource is absent, the stream
        /// is null and reading its Length throws.
        /// </summary>
        public static Assembly Load()
        {
            byte[] ba = null;
            string resName = "TorviVio.WebZalnevex.dll";

            Assembly asm = Assembly.GetExecutingAssembly();

            using (Stream stm = asm.GetManifestResourceStream(resName))
            {
                ba = new byte[(int)stm.Length];
                stm.Read(ba, 0, (int)stm.Length);
                return Assembly.Load(ba);
            }
        }
        #endregion

        /// <summary>
        /// Returns the service's answer for the client code, or false when the call throws.
        /// </summary>
        internal static bool VerifClient(string strCodeClient)
        {
            bool blReturn = false;
            try
            {
                blReturn = netConnexion.Verif_Client(strCodeClient);
                return blReturn;
            }
            catch (Exception)
            {
                Gest_Attente.AbortThread();
                Messages.ErreurConnexion();
                return blReturn;
            }
        }

        /// <summary>
        /// Resolves the key to a product token, reads the product title with that token, then asks
        /// how many tokens are still available for the key and client. The service marks an unknown
        /// key with the literal string "False", which gives null. Example: a valid key whose
        /// product is titled X, with 5 free tokens, gives (X, 5).
        /// </summary>
        internal static Tuple<string, int> GetInfoProduit(string strCodeClient, string strCle)
        {
            try
            {
                string Prod_token = netConnexion.Verif_Cle(strCle, strCodeClient);
                if (Prod_token == "False")
                    return null;

                tSTCOL_Produit produit = netConnexion.LireProduitl(Prod_token, 1);
                string nomProd = produit.Titre;


                int iJetons = netConnexion.Recup_NbreJetonsDispo(strCle, strCodeClient);
                
                Tuple<string, int> tplProd = new Tuple<string, int>(nomProd, iJetons);
                return tplProd;
            }
            catch (Exception)
            {
                Gest_Attente.AbortThread();
                Messages.ErreurConnexion();
                return null;
            }
        }

        /// <summary>
        /// For each licence of the client, resolves its key to a product token, reads the title and
        /// asks the available token count. Licences whose title is null or blank are left out of
        /// the result.
        /// </summary>
        internal static List<Tuple<string, int>> GetProduits(string strCodeClient)
        {
            List<Tuple<string, int>> lstProd = new List<Tuple<string, int>>();

            try
            {
                tSTCOL_Licences[] liste = netConnexion.ListeJetonsClient(strCodeClient);

                // An empty licence array returns the empty list without any further service calls.
                if (liste.Count() == 0)
                    return lstProd;
                foreach (var lic in liste)
                {
                    string Prod_token = netConnexion.Verif_Cle(lic.Cleactivation, strCodeClient);

                    tSTCOL_Produit produit = netConnexion.LireProduitl(Prod_token, 1);
                    string nomProd = produit.Titre;

                    if (String.IsNullOrWhiteSpace(nomProd))
                    {
                        continue;
                    }
                        

                    int iNbDispo = netConnexion.Recup_NbreJetonsDispo(lic.Cleactivation, strCodeClient);
                    
                    Tuple<string, int> tplProd = new Tuple<string, int>(nomProd, iNbDispo);

                    lstProd.Add(tplProd);
                }

                return lstProd;
            }
            catch (Exception)
            {
                Gest_Attente.AbortThread();
                Messages.ErreurConnexion();
                return lstProd;
            }
        }

        /// <summary>
        /// Follows the same lookup sequence as GetInfoProduit but returns only the available token
        /// count, so 0 stands both for an unknown key and for a failed call.
        /// </summary>
        internal static int GetInfoJetonAchete(string strCodeClient, string strCle)
        {
            try
            {
                string Prod_token = netConnexion.Verif_Cle(strCle, strCodeClient);
                if (Prod_token == "False")
                    return 0;

                tSTCOL_Produit produit = netConnexion.LireProduitl(Prod_token, 1);
                string nomProd = produit.Titre;


                int iJetons = netConnexion.Recup_NbreJetonsDispo(strCle, strCodeClient);

                return iJetons;
            }
            catch (Exception)
            {
                Gest_Attente.AbortThread();
                Messages.ErreurConnexion();
                return 0;
            }
        }

        /// <summary>
        /// A key passes only if the service maps it to a product token and then confirms the
        /// activation key against that token and the client code.
        /// </summary>
        internal static bool VerifCle(string strCodeClient, string strCle)
        {
            bool blReturn = false;

            try
            {
                string Prod_token = netConnexion.Verif_Cle(strCle, strCodeClient);

                if (Prod_token == "False")
                    return blReturn;


                tSTCOL_Produit OPerf = netConnexion.LireProduitl(Prod_token, 1);

                blReturn = netConnexion.Verif_Cleactivation(strCle, Prod_token, strCodeClient);

                return blReturn;
            }
            catch (Exception)
            {
                Gest_Attente.AbortThread();
                Messages.ErreurConnexion();
                return blReturn;
            }
        }

        /// <summary>
        /// Asks the service to take every token of the key for the client. A return of -1 or 0
        /// counts as failure, and any other value as success.
        /// </summary>
        internal static bool PrendTousJetons(string strCodeClient, string strCle)
        {
            bool blReturn = false;

            try
            {
                int iRetour = netConnexion.Prend_tout_jeton(strCle, strCodeClient);

                if (iRetour == -1 || iRetour == 0)
                    return blReturn;

                blReturn = true;
                return blReturn;
            }
            catch (Exception)
            {
                Gest_Attente.AbortThread();
                Messages.ErreurConnexion();
                return blReturn;
            }
        }

        /// <summary>
        /// Gives the key's tokens back, using the same rule as PrendTousJetons: -1 or 0 means
        /// failure.
        /// </summary>
        internal static bool RendTousJetons(string strCodeClient, string strCle)
        {
            bool blReturn = false;

            try
            {
                int iRetour = netConnexion.Rend_tout_Jeton(strCle, strCodeClient);

                if (iRetour == -1 || iRetour == 0)
                    return blReturn;

                blReturn = true;
                return blReturn;
            }
            catch (Exception)
            {
                Gest_Attente.AbortThread();
                Messages.ErreurConnexion();
                return blReturn;
            }
        }
    }
}
