/*
 * Captures the current screen contents either as raw RGBA bytes, with rows ordered top to bottom,
 * or as a PNG file. Both read the frame into a temporary RGB24 texture and destroy it as soon as
 * its pixels or PNG bytes have been taken.
 */
using UnityEngine;
using System.IO;

namespace ION.Rule {
    /// <summary>
    /// 파일스트림, 스트링스트림 처리 클래스
    /// </summary>
    public class CStreamRule {
        public static byte[] GetScreenshotRGBA32() {
            // create a screenshot texture
            int w = Screen.width;
            int h = Screen.height;

            Texture2D tex = new Texture2D(w, h, TextureFormat.RGB24, false);
            // ReadPixels copies from the currently active render target into the texture.
            tex.ReadPixels(new Rect(0, 0, w, h), 0, 0);
            tex.Apply();

            Color32[] originData = tex.GetPixels32();
            Object.Destroy(tex);
            
            if (originData.Length <= 0)
                return null;

            // Four bytes per pixel: a 1024×768 screen needs 3,145,728 bytes.
            byte[] output_image = new byte[originData.Length*4];

            long index = 0;

            // Texture rows start at the bottom, so walking from row h-1 down to 0 flips the image
            // vertically. Alpha is always 255 because RGB24 carries none.
            for (int row = (h-1); row >= 0; --row) {
                for (int col = 0; col < w; ++col) {
                    int pixelpos = row * w + col;

                    output_image[index] = originData[pixelpos].r;
                    ++index;
                    output_image[index] = originData[pixelpos].g;
                    ++index;
                    output_image[index] = originData[pixelpos].b;
                    ++index;
                    output_image[index] = 255; ;
                    ++index;                     
                }
            }

            return output_image;
        }

        void SaveScreenshot(string strFileName) {
            // create a screenshot texture
            int w = Screen.width;
            int h = Screen.height;
            Texture2D tex = new Texture2D(w, h, TextureFormat.RGB24, false);
            tex.ReadPixels(new Rect(0, 0, w, h), 0, 0);
            tex.Apply();

            // convert to png
            byte[] bytes = tex.EncodeToPNG();
            Object.Destroy(tex);

            using (FileStream file = System.IO.File.Create(strFileName)) {
                file.Write(bytes, 0, bytes.Length);
                file.Close();
            }
        }
    }
}
