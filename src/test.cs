/*
 * Packs the alpha channel of a texture into a bit grid and writes it to byteGrid.bin under
 * Application.dataPath on Start. Each group of eight pixels becomes one byte, and a pixel whose
 * alpha is nonzero sets its bit.
 */
using UnityEngine;
using System.IO;

public class test : MonoBehaviour {

    public Texture2D texture;

    public Color[] buffer;

    public byte[] bufferBytes;
    

	// Use this for initialization
	void Start () {
	    
        // Sized for a 1024 by 768 image at eight pixels per byte, plus one spare byte; the loop
        // reads that many pixels from the texture.
        bufferBytes = new byte[1024 * 768 / 8 + 1];
        
        buffer = texture.GetPixels();

        byte d = 0;
        int bfBytesCounter = 0;

        for (int j = 0; j < 1024 * 768; j+=8)
        {
            d = 0;

            for(int k =0; k < 8; k++){

                if (buffer[j + k].a != 0)
                {
                    // Pixel k of the group sets bit k, so the first pixel is the lowest bit; only
                    // pixels 0 and 3 having nonzero alpha gives 9.
                    switch (k)
                    {
                        case 0:
                            d |= 1;
                            break;
                        case 1:
                            d |= 2;
                            break;
                        case 2:
                            d |= 4;
                            break;
                        case 3:
                            d |= 8;
                            break;
                        case 4:
                            d |= 16;
                            break;
                        case 5:
                            d |= 32;
                            break;
                        case 6:
                            d |= 64;
                            break;
                        case 7:
                            d |= 128;
                            break;
                    }
                }
                
            }

            bufferBytes[bfBytesCounter] = d;
            bfBytesCounter++;
        }

        string path = "/byteGrid.bin";
        path = Application.dataPath + path;

        FileStream fs = null;

        fs = new FileStream(path, FileMode.Create);

        if (fs != null)
        {
            fs.Write(bufferBytes, 0, bufferBytes.Length);
            fs.Close();
        }
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
