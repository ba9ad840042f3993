using System;

/******************************************************************************/

public class IldaHeader {
	/// <summary>
	/// Mirrors the ILDA header layout. IldaFile.Load reads the same fields into locals instead.
	/// </summary>
	public String ILDA;           //"ILDA" (ASCII) part of standard
	public String blank;          //3 blank "spaces" part of the standard (pad as follows "ILDA   "(ASCII)
	public byte frame_format;    //the ILDA frame format to follow  here (this cannot be set in the library, but the library will provide the number of the current format)
	public String frame_name;     //Frame name (Frame1....Frame2....Frame3...Frame142 ect.) or your choice
	public String company_name;
	public ushort total_points;  //Total points for the entire FRAME which includes framing and chamaleon mode duplicates
	public ushort frame_number;  //what frame number is this?
	public ushort total_frames;  //the total frames you are sending (default is 1)
	public byte scanner_head;
	public byte future;          // reserved
}

/******************************************************************************/

public class ILDA_V0_POINT {
	/// <summary>
	/// Coordinates are signed 16-bit, from -32768 to 32767.
	/// </summary>
	public short x;
	public short y;
	public short z;
	public byte status;
	/// <summary>
	/// A palette index from 0 to 255, resolved through IldaPoint's 256-row palette.
	/// </summary>
	public byte color;
	public ILDA_V0_POINT(){
		color = 0;
		status = 0;
		y = z = x = 0;
	}
	/// <summary>
	/// Status and colour default to 0.
	/// </summary>
	public ILDA_V0_POINT( Int16 X, Int16 Y, Int16 Z ){
		x= X;
		y= Y;
		z= Z;
		status=0;
		color=0;
	}
	public ILDA_V0_POINT( Int16 X, Int16 Y, Int16 Z, byte Status, byte colour){
		x= X;
		y= Y;
		z= Z;
		status = Status;
		color = colour;
	}
}



public class ILDA_V1_POINT {
	public short x;
	public short y;
	public byte status;
	public byte color;
	public ILDA_V1_POINT( Int16 X,  Int16 Y, byte Status, byte colour )
    {
        x = X;       y = Y;
		status = Status;
		color = colour;
	}
}

/******************************************************************************/

public class ILDA_V4_POINT 
{
	public short x;
	public short y;
	public short z;
	public byte r;
	public byte g;
	public byte b;
	public byte status;
	/// <summary>
	/// The parameter order Status, B, G, R matches the bytes read by IldaFile.Load. Swapping the
	/// arguments would swap red and blue.
	/// </summary>
	public ILDA_V4_POINT(short X,short Y,short Z, byte Status, byte B, byte G, byte R)	{
		x = X;
		y = Y;
		z = Z;
		r = R;
		g = G;
		b = B;
		status = Status;
	}
}

/******************************************************************************/

public class ILDA_V5_POINT {
	public short x;
	public short y;
	public byte r;
	public byte g;
	public byte b;
	public byte status;
	/// <summary>
	/// Same byte order as the format 4 point, without z.
	/// </summary>
	public ILDA_V5_POINT( short X, short Y, byte Status, byte B, byte G, byte R ) {
		x = X;
		y = Y;
		r = R;
		g = G;
		b = B;
		status = Status;
	}
}
