using UnityEngine;

public static class TextureUtils {
	// Resizes the texture using bilinear or nearest neighbor method.
	public static Texture2D ScaleTexture(Texture2D srcTex, int targetWidth, int targetHeight, bool bilinear) {
        // The copy keeps the source format and has mipmaps. srcTex must be readable.
        var newTex = new Texture2D(targetWidth, targetHeight, srcTex.format, true);
        Color32[] outPix = newTex.GetPixels32();

		// This simplifies to 1 / targetWidth, the UV step per output pixel. Samples land on pixel
		// corners, not centers.
		float pixelWidth = 1.0f / srcTex.width * ((float)srcTex.width / targetWidth);
		float pixelHeight = 1.0f / srcTex.height * ((float)srcTex.height / targetHeight);

		// Source pixels per output pixel. Going from 64 to 32 wide gives 2, so output x = 5 reads
		// source x = 10.
		float xPixelMul = (float)srcTex.width / targetWidth;
		float yPixelMul = (float)srcTex.height / targetHeight;

		// Pixels run row by row from the bottom, so i % targetWidth is x and i / targetWidth is y.
		for (int i = 0; i < outPix.Length; ++i) {
			if (bilinear) {
				outPix[i] = srcTex.GetPixelBilinear(
					pixelWidth * (i % targetWidth),
					pixelHeight * Mathf.Floor(i / targetWidth)
				);
			} else {
				outPix[i] = srcTex.GetPixel(
					Mathf.FloorToInt(xPixelMul * (i % targetWidth)),
					Mathf.FloorToInt(yPixelMul * Mathf.Floor(i / targetWidth))
				);
			}
		}

		newTex.SetPixels32(outPix);
		// Apply uploads the pixels and rebuilds the mipmaps.
		newTex.Apply();
		return newTex;
	}

    // Resizes the canvas, keeping the original texture centered in it.
    public static Texture2D ResizeCanvas(Texture2D srcTex, int targetWidth, int targetHeight) {
        // Odd differences round down, so 10 into 15 gives offset 2. A smaller target gives a
        // negative offset and crops the source: 9 into 6 gives -2.
        int xSrcOffset = Mathf.FloorToInt((targetWidth - srcTex.width) * 0.5F);
        int ySrcOffset = Mathf.FloorToInt((targetHeight - srcTex.height) * 0.5F);
        
        return ResizeCanvas(srcTex, targetWidth, targetHeight, xSrcOffset, ySrcOffset);
    }

    // Resizes the canvas, placing the original texture at the given offset.
    public static Texture2D ResizeCanvas(Texture2D srcTex, int targetWidth, int targetHeight, int srcOffsetX, int srcOffsetY) {
        // srcTex must be readable.
        Color32[] srcPix = srcTex.GetPixels32();

        // create new texture
        Texture2D newT = new Texture2D(targetWidth, targetHeight, srcTex.format, true);
        Color32[] newPix = newT.GetPixels32();
        // populate the pixels of the new texture with clear pixels
        Color32 clearPix = new Color32(0xFF, 0xFF, 0xFF, 0x00);
        for (int n = 0; n < newPix.Length; n++) {
            newPix[n] = clearPix;
        }

        // loop to insert original pixels into new texture
        int xSrc;
        int ySrc;
        for (int y = 0; y < newT.height; y++) {
            //have we hit the correct y offset, and are we within the original canvas
            if (y >= srcOffsetY) {
                if (y >= srcOffsetY + srcTex.height) {
                    break;
                }

                ySrc = y - srcOffsetY;
                for (int x = 0; x < newT.width; x++) {
                    //have we hit the correct x offset, and are we within the original canvas
                    if (x >= srcOffsetX) {
                        if (x >= srcOffsetX + srcTex.width) {
                            break;
                        }

                        xSrc = x - srcOffsetX; //get equivilent pixel data
                        // Source pixels are stored row-major from the bottom, with srcTex.width as
                        // the row stride.
                        Color32 pix = srcPix[(ySrc * srcTex.width) + xSrc]; //set canvas to new pixel
                        newPix[(y * newT.width) + x] = pix;
                    }
                }
            }
        }

        // Set the pixels and apply the changes to the new texture
        newT.SetPixels32(newPix);
        newT.Apply();
        return newT;
    }
}
