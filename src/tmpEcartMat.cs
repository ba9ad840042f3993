// Ecarts d'une matrice gardes pendant un nouveau patch
public class tmpEcartMat
{
    /// <summary>
    /// A plain holder; the values are stored as given, with no checks.
    /// </summary>
    public int id;
    public float xx;
    public float yy;
    public int nbX;
    public int nbY;

    public tmpEcartMat(int id, float xx, float yy, int nbX, int nbY)
    {
        this.id = id;
        this.xx = xx;
        this.yy = yy;
        this.nbX = nbX;
        this.nbY = nbY;
    }
}
