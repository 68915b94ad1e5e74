public class ii_zz_l
{
    // VARIABLES (a small box for results handed back through a parameter)

    public string s = "";
    public int i = 0;
    public char c = '\0';
    public float f = 0f;

    // CONSTRUCTOR

    public ii_zz_l()
    {
    } // zz_l()
} // zz_l
