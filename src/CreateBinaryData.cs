/*
 * Converts a 1024 by 1024 texture into a packed bit grid and writes it to a bytes file when the
 * component starts. Each pixel becomes one bit, set when its alpha is nonzero, with eight pixels
 * per byte in pixel order.
 */
using UnityEngine;
using UnityEngine.UI;
using System.IO;

public class CreateBinaryData : MonoBehaviour {
    const int _Width = 1024;
    const int _Height = 1024;

    public Texture2D texture;

    public Color[] buffer;

    public byte[] bufferBytes;

    void Start() {
        // One bit per pixel gives 1024*1024/8 = 131072 bytes. The loop never fills the extra byte,
        // so it is written as zero at the end of the file.
        bufferBytes = new byte[(_Width * _Height / 8) + 1];

        // The texture must hold at least 1024*1024 pixels, or buffer[i + j] reads past the array.
        buffer = texture.GetPixels();

        byte bb = 0;
        int bufferBytesPoint = 0;

        for(int i = 0; i < _Width * _Height; i += 8) {
            bb = 0;
            for(int j = 0; j < 8; j++) {
                if(buffer[i + j].a != 0) {
                    // Pixel j of the group sets bit j, lowest bit first. If only pixels 0 and 2
                    // are opaque, bb becomes 1 + 4 = 5.
                    switch(j) {
                    case 0:
                        bb |= (1 << 0);
                        break;
                    case 1:
                        bb |= (1 << 1);
                        break;
                    case 2:
                        bb |= (1 << 2);
                        break;
                    case 3:
                        bb |= (1 << 3);
                        break;
                    case 4:
                        bb |= (1 << 4);
                        break;
                    case 5:
                        bb |= (1 << 5);
                        break;
                    case 6:
                        bb |= (1 << 6);
                        break;
                    case 7:
                        bb |= (1 << 7);
                        break;
                    }
                }
            }
            bufferBytes[bufferBytesPoint] = bb;
            bufferBytesPoint++;
        }

        string fullAddress = Application.dataPath + "/!EditorFiles/BinaryGrid.bytes";
        // File.Delete does nothing when the file is absent, and FileMode.Create below overwrites
        // it as well.
        File.Delete(fullAddress);
        Debug.Log("Delete " + fullAddress);

        FileStream f = null;
        f = new FileStream(fullAddress, FileMode.Create);

        if(f != null) {
            f.Write(bufferBytes, 0, bufferBytes.Length);
            Debug.Log("Write " + fullAddress);

            f.Close();
            Debug.Log("Close " + fullAddress);
        }
    }
}
