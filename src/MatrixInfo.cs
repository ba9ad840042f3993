// Une matrice de projecteurs : dimensions, ecarts et projecteur de chaque case
public class MatrixInfo
{
    public int id;
    public int nbX;
    public int nbY;
    public float interDistX = 1f;
    public float interDistY = 1f;
    /// <summary>
    /// Indexed [column, row] and sized nbX by nbY in the constructor; cells stay null until
    /// projectors are assigned.
    /// </summary>
    public Projecteur[,] positionProj;
    public bool nouveau = true;

    public MatrixInfo(int id, int nbX, int nbY)
    {
        this.id = id;
        this.nbX = nbX;
        this.nbY = nbY;
        positionProj = new Projecteur[nbX, nbY];
    }

    /// <summary>
    /// Chains to the first constructor so the array is allocated, then replaces the default
    /// spacings of 1.
    /// </summary>
    public MatrixInfo(int id, int nbX, int nbY, float dx, float dy) : this(id, nbX, nbY)
    {
        interDistX = dx;
        interDistY = dy;
    }
}
