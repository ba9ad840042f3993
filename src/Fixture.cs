// Un appareil du patch (element LPFixture)
public class Fixture
{
    public int adresse;
    public int id;
    public string name;
    public int univers;
    public bool invTilt;
    public bool invPan;
    public int indiceXmat;
    public int indiceYmat;
    public int updated;
    public string nomProfile;
    /// <summary>
    /// Starts at -1, while the other fields default to zero, false or null.
    /// </summary>
    public int idMatrice = -1;
}
