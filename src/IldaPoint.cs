/*
 * Holds one decoded laser point in a single integer form, whatever ILDA record it came from:
 * position, RGB, an intensity and a blanking flag. Each SetPoint overload copies a record's
 * coordinates and resolves colour, either through the point's own 256-row palette copy for indexed
 * formats or straight from true-colour bytes. Getters apply the axis inversion flags and report
 * black while the point is blanked.
 */
using UnityEngine;

/******************************************************************************/
public class IldaPoint {
    public IldaPoint() {
        Reset();
    }

    //reset the point to its default values
    private void Reset() {
        x = 0;
        y = 0;
        z = 0;
        r = 0;
        g = 0;
        b = 0;
        i = 0;
        blanked = false;
        // With blank_color true the colour getters return 0 for blanked points; nothing in this
        // class sets it false.
        blank_color = true;
        // Each point gets its own copy of the default palette, so a later SetPalette call changes
        // only this point.
        SetPalette(IldaPalette.IldaColorPalette64);
    }

    public bool LoadPoint() {
        return false;
    }

    //copy the given palette into the point's palette
    public void SetPalette(int[,] PALETTE) {
        // PALETTE must have at least 256 rows of 3 values, otherwise indexing throws
        // IndexOutOfRangeException.
        for (int index = 0; index < 256; index++) {
            palette[index, 0] = PALETTE[index, 0];
            palette[index, 1] = PALETTE[index, 1];
            palette[index, 2] = PALETTE[index, 2];
        }
    }

    /******************************************************************************/
    /******************************************************************************/
    public void SetPoint(ILDA_V0_POINT point) {
        x = point.x;
        y = point.y;
        z = point.z;
        blanked = IldaPalette.IsBlanked(point.status);
        // color is a byte, so the index always falls within the 256 palette rows.
        r = palette[point.color, 0];
        g = palette[point.color, 1];
        b = palette[point.color, 2];
        // Intensity is the integer mean of the channels, e.g. r 255, g 0, b 0 gives 85.
        i = (r + g + b) / 3;
    }

    public void SetPoint(ILDA_V1_POINT point) {
        x = point.x;
        y = point.y;
        // 2D formats carry no z, so it is forced to 0 instead of keeping an earlier value.
        z = 0;
        blanked = IldaPalette.IsBlanked(point.status);
        r = palette[point.color, 0];
        g = palette[point.color, 1];
        b = palette[point.color, 2];
        i = (r + g + b) / 3;
    }

    public void SetPoint(ILDA_V4_POINT point) {
        x = point.x;
        y = point.y;
        z = point.z;
        blanked = IldaPalette.IsBlanked(point.status);
        r = point.r;
        g = point.g;
        b = point.b;
        i = (r + g + b) / 3;
    }

    public void SetPoint(ILDA_V5_POINT point) {
        x = point.x;
        y = point.y;
        z = 0;
        blanked = IldaPalette.IsBlanked(point.status);
        r = point.r;
        g = point.g;
        b = point.b;
        i = (r + g + b) / 3;
    }

    /// <summary>
    /// Values are stored as given with no range check; the inversion flags are left as they were.
    /// </summary>
    public void SetPoint(int X, int Y, int Z, int R, int G, int B, int I, bool BLANK = false) {
        x = X;
        y = Y;
        z = Z;
        r = R;
        g = G;
        b = B;
        i = I;
        blanked = BLANK;
    }

    //invert the x and/or y axis
    public void SetInvert(bool bInvertX, bool bInvertY) {
        invert_x = bInvertX;
        invert_y = bInvertY;
    }

    /******************************************************************************/
    /******************************************************************************/
    public int GetX() {
        // Inversion is applied on read, so the stored x and y keep their file values.
        if (invert_x)
            return -x;
        return x;
    }

    public int GetY() {
        if (invert_y)
            return -y;
        return y;
    }

    public int GetZ() {
        return z;
    }

    public int GetR() {
        // A blanked point reports 0 so it emits no light, while r, g and b stay stored.
        if (blank_color && blanked)
            return 0;
        return r;
    }

    public int GetG() {
        if (blank_color && blanked)
            return 0;
        return g;
    }

    public int GetB() {
        if (blank_color && blanked)
            return 0;
        return b;
    }

    public int GetI() {
        if (blank_color && blanked)
            return 0;
        return i;
    }

    public Color GetColor() {
        if (blank_color && blanked)
            return new Color(0f, 0f, 0f);
        // Dividing by 255 maps 0 to 255 channels onto Unity's 0 to 1 Color range; alpha defaults
        // to 1.
        return new Color(r / 255f, g / 255f, b / 255f);
    }

    public bool getBlanked() {
        return blanked;
    }

    /******************************************************************************/
    /******************************************************************************/
    private int x;
    private int y;
    private int z;
    private int r;
    private int g;
    private int b;
    private int i;
    private bool blanked;
    private bool invert_x;
    private bool invert_y;
    private bool blank_color;
    private int[,] palette = new int[256, 3];
}
