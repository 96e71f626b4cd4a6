/*
 * Reads and writes bytes, 16- and 32-bit integers and strings in a file under Unity's persistent
 * data path, through one FileStream whose position every method shares and advances. The byte
 * order and sign settings (setEndian, setSigned) apply to each later read and write, so data must
 * be read back in the same order and with the same settings used to write it. If the constructor
 * could not open the file, every method silently does nothing or returns 0 or an empty string, and
 * most I/O exceptions are swallowed the same way. Close flushes and releases the stream.
 */
using UnityEngine;
using System;
using System.IO;
using System.Text;

[System.Serializable]

public class BinaryFile
{
	/// <summary>
	/// Set once by the constructor; false turns every read into a default value and every write
	/// into a no-op.
	/// </summary>
	private bool isOk;
	private FileStream fs;
	private bool signed;
	/// <summary>
	/// 1 means the high byte comes first; any other value, including the default 2, means the low
	/// byte comes first.
	/// </summary>
	private int endian;
	public BinaryFile(string fName)
	{
		endian=2;
		isOk=true;
		try
		{
			// OpenOrCreate creates an empty file if none exists, so a missing file is not a
			// failure.
			fs=new FileStream(Application.persistentDataPath+"/"+fName,FileMode.OpenOrCreate,FileAccess.ReadWrite);
		}
		catch (Exception)
		{
		isOk=false;
		}
		
	}
public virtual void  setEndian(int newEndian  )
    {
        endian = newEndian;

    }
    
public virtual int  getEndian()
    {
        return endian;

    }
public virtual void  setSigned( bool sgn  )
    {
        signed = sgn;

    }
public virtual bool  getSigned()
    {
        return signed;

    }
public virtual long  Size()
    {
    if(!isOk)
        return 0;
        return fs.Length;

    }
public virtual void  setPos( long tPos  )
    {
    if(isOk)
        fs.Position=tPos;

    }
public virtual long  getPos()
    {
        if(!isOk)
        return 0;
        return fs.Position;

    }
public virtual string  readFixedString( int length  )
    {
    string tempStr=String.Empty;
        if(isOk){
        try{
            byte[] bString=new byte[length];
            int tLength=fs.Read(bString,0,length);
            // A short read, such as near the end of the file, returns an empty string instead of
            // partial text.
            if(tLength==length)
            	tempStr=System.Text.Encoding.UTF8.GetString(bString);
        	}
        	catch (Exception)
		{}
		
		}
        return tempStr;

    }
public virtual void writeFixedString( string tString  )
    {
       if(isOk){
        try{
        byte[] bString=System.Text.Encoding.UTF8.GetBytes(tString);
        fs.Write(bString,0,bString.Length);
        }
        catch (Exception)
		{}
		}
    }
public virtual string  readPrefixString()
    {
        string tempStr = String.Empty;
        if (isOk){
        	// The length prefix is one byte, so a prefixed string can hold at most 255 UTF-8
        	// bytes.
        	byte bLength=readUnsignedByte();
        	tempStr=readFixedString(bLength);
        	}
        return tempStr;

    }
public virtual string  readEncryptString()
    {
        string tempStr = String.Empty;
        if (isOk){
        byte bLength=readUnsignedByte();
        // The prefix counts the UTF-8 bytes of the shifted text, which may differ from the
        // original text's byte count.
        tempStr=decryptString(readFixedString(bLength));
        
        	}
        return tempStr;

    }
public virtual void  writePrefixString( string tString  )
    {
        if (isOk){
        // The prefix is the UTF-8 byte count, not the character count, so readFixedString reads
        // back exactly the bytes written.
        writeUnsignedByte((byte)System.Text.Encoding.UTF8.GetByteCount(tString));
        writeFixedString(tString);
        
        	}
    }
public virtual void  writeEncryptString( string tString  )
    {
        if (isOk){
        string tEncrypted=encryptString(tString);
        writeUnsignedByte((byte)System.Text.Encoding.UTF8.GetByteCount(tEncrypted));
        writeFixedString(tEncrypted);
        
        	}
    }
public virtual byte  readUnsignedByte()
    {
    byte tVal = 0;
        if (isOk){
        try{
        // At the end of the stream, ReadByte returns -1, which the mask turns into 255.
        tVal=(byte)(fs.ReadByte()&0xff);
        }catch(Exception){}
        	}
        return tVal;

    }
public virtual void  writeUnsignedByte( byte tVal  )
    {
   	if (isOk){
   		try{
        	 fs.WriteByte((byte)(tVal&0xff));
         }catch(Exception){}
        	}
    }
public virtual byte  readByte()
    {
   	byte tVal = 0;
        if (isOk){
        try{
        if(signed)
        tVal=(byte)fs.ReadByte();
        else
        tVal=(byte)(fs.ReadByte()&0xff);
        }catch(Exception){}
        	}
        return tVal;

    }
public virtual void  writeByte( byte tVal  )
    {
   if (isOk){
   	try{
   	if(signed)
        fs.WriteByte(tVal);
        else
         fs.WriteByte((byte)(tVal&0xff));
         }catch(Exception){}
        	}

    }
public virtual void  writeBytes( byte[] tVal  )
    {
        for (int i = 0; i < tVal.Length; i++){
            writeByte(tVal[i]);

        }

    }
public virtual int  readWord()
    {
    int tVal = 0;
        if (isOk){
            int bLB = readUnsignedByte();
            int bHB = readUnsignedByte();
            // With bytes 0x12 then 0x34, endian 1 gives 0x1234 (4660), and any other value gives
            // 0x3412 (13330).
            if(endian==1)
            tVal=(bLB<<8)|bHB;
            else
            tVal=bLB|(bHB<<8);
            // With the top bit set, the value becomes negative: 0xFFFE (65534) turns into 65534 -
            // 65536 = -2.
            if(signed){
            if(((tVal&32768)==32768))
            tVal=0-(65536-tVal);
            }
        	}
        return tVal;

    }
public virtual void  writeWord( int tVal  )
    {
   if (isOk){
   	try{
   		// Only the low 16 bits of tVal are written, in the same order that readWord expects.
   		if(endian==1){
        fs.WriteByte((byte)((tVal&0xff00)>>8));
        fs.WriteByte((byte)(tVal&0x00ff));
         }else{
        fs.WriteByte((byte)(tVal&0x00ff));
        fs.WriteByte((byte)((tVal&0xff00)>>8));
         }
         }catch(Exception){}
        	}

    }
public virtual long  readDWord()
    {
   	long tVal = 0;
        if (isOk){
            int bLB = readUnsignedByte();
            int bHB = readUnsignedByte();
            int bSB = readUnsignedByte();
            int bMS = readUnsignedByte();
            if(endian==1)
            tVal=((long)bLB<<24)|(bHB<<16)|(bSB<<8)|(bMS);
            else
            tVal=bLB|(bHB<<8)|(bSB<<16)|((long)bMS<<24);
            // This is the 32-bit counterpart of readWord: 0xFFFFFFFF becomes -(4294967296 -
            // 4294967295) = -1.
            if(signed){
            if(((tVal&0x80000000)==0x80000000))
            tVal=(int)-(4294967296-tVal);
            }
        	}
        return tVal;

    }
public virtual void  writeDWord( long tVal  )
    {
    if (isOk){
    try{
	// Each byte is masked out of the long and shifted down, so both signed and unsigned inputs
	// write their low 32 bits.
	if(endian==1){
	   fs.WriteByte((byte)((tVal&0XFF000000)>>24));
	   fs.WriteByte((byte)((tVal&0X00FF0000)>>16));
	   fs.WriteByte((byte)((tVal&0X0000FF00)>>8));
	   fs.WriteByte((byte)((tVal&0X000000FF)>>0));
	   }else{
	   fs.WriteByte((byte)((tVal&0X000000FF)>>0));
	   fs.WriteByte((byte)((tVal&0X0000FF00)>>8));
	   fs.WriteByte((byte)((tVal&0X00FF0000)>>16));
	   fs.WriteByte((byte)((tVal&0XFF000000)>>24));
	   }
	   }catch(Exception){}
   }
    }
public virtual void  Flush()
    {
    if(isOk)
        fs.Flush();
    }
public virtual void  Close()
    {
    if(isOk){
        // Buffered writes are flushed before the stream is closed.
        fs.Flush();
        fs.Close();
        fs.Dispose();
        }
    }
public virtual bool  fileOk()
    {
        return isOk;

    }
	/// <summary>
	/// Each character of Key is parsed as one digit, and the digits are used in turn and then
	/// repeated.
	/// </summary>
	static string Key="925163847";
	/// <summary>
	/// Adds the current key digit to each character code and wraps at 256, so a code of 250 plus a
	/// digit of 9 becomes 3.
	/// </summary>
	private string encryptString( string tString  )
    {
   
     string tempStr = "";
        int iCurrChar = 0;
        for (int i = 0; i < tString.Length; i++)
        {
            int keyDigit = (int.Parse(Key.Substring(iCurrChar, 1)));
            int tInt = tString[i];
            tInt += keyDigit;
            if (tInt >= 256)
                tInt -= 256;
            tempStr += char.ToString((char)tInt);
            iCurrChar++;
            if (iCurrChar >= Key.Length)
                iCurrChar = 0;
        }
        return tempStr;

    }
/// <summary>
/// Reverses encryptString by subtracting the same key digits in the same order, so 3 minus 9
/// becomes 250.
/// </summary>
private string decryptString( string tString  )
    {
        string tempStr = "";
        int iCurrChar = 0;
        for (int i = 0; i < tString.Length; i++)
        {
            int keyDigit = (int.Parse(Key.Substring(iCurrChar, 1)));
            int tInt = tString[i];
            tInt -= keyDigit;
            if (tInt < 0)
                tInt += 256;
            tempStr += char.ToString((char)tInt);
            iCurrChar++;
            if (iCurrChar >= Key.Length)
                iCurrChar = 0;
        }
        return tempStr;

    }
	}
