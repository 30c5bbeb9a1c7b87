// Stand-in for the client of the vendor's licence web service, which TorviVio embeds as
// TorviVio.WebZalnevex.dll. It is a licence server and cannot be had here, so this stand-in
// always refuses: the customer code and the keys are unknown and no token is given or taken back.
// Only the members that Connexion calls are here.

public class ezalnevexl
{
    public bool Verif_Client(string strCodeClient)
    {
        return false;
    }

    public string Verif_Cle(string strCle, string strCodeClient)
    {
        return "False";
    }

    public bool Verif_Cleactivation(string strCle, string strProdToken, string strCodeClient)
    {
        return false;
    }

    public tSTCOL_Produit LireProduitl(string strProdToken, int iNum)
    {
        return new tSTCOL_Produit();
    }

    public int Recup_NbreJetonsDispo(string strCle, string strCodeClient)
    {
        return -1;
    }

    public tSTCOL_Licences[] ListeJetonsClient(string strCodeClient)
    {
        return new tSTCOL_Licences[0];
    }

    public int Prend_tout_jeton(string strCle, string strCodeClient)
    {
        return -1;
    }

    public int Rend_tout_Jeton(string strCle, string strCodeClient)
    {
        return -1;
    }
}

public class tSTCOL_Produit
{
    public string Titre { get; }
}

public class tSTCOL_Licences
{
    public string Cleactivation { get; }
}
