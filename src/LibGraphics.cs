/*
 * Renders sprite animations and images with Unity's immediate-mode GUI, and handles touch buttons
 * and a drag-and-fling scroller for menus. Textures are loaded into numbered groups by loadGID. An
 * animation file read by loadAniData is then linked to those groups with setAniGIDGroupID, and
 * drawAni or drawAniOneFrame place each frame's objects through drawImageGID and its variants.
 * Drawing sets GUI.matrix to scale a design size, set by initGraphics, to the real screen. Buttons
 * drawn each frame are registered into a shared table that getTouchButtonIdx tests against
 * touches, and the scroller is fed by onScroll and onFling and advanced once per frame by
 * getScrollPos.
 */
using System;
using UnityEngine;

[Serializable]
public class LibGraphics
{
	/// <summary>
	/// Must run before any GID or button use, since the constructor only allocates the arrays. The
	/// ratios map design coordinates to screen pixels: a width of 800 on a 1600-pixel screen gives
	/// wRatio 2. Calling it again replaces the GID table without destroying textures already loaded
	/// into it.
	/// </summary>
	public virtual void initGraphics(float w, float h)
	{
		int i = 0;
		this.width = w;
		this.height = h;
		this.wRatio = Screen.width / this.width;
		this.hRatio = Screen.height / this.height;
		this.gid = new LibGraphics.GID[this.MAX_GID];
		for (i = 0; i < this.gid.Length; i++)
		{
			this.gid[i] = null;
		}
		// Fills every button slot so drawButton and getTouchButtonIdx can write to any index below
		// MAX_BUTTON.
		for (i = 0; i < this.MAX_BUTTON; i++)
		{
			this.button[i] = new LibGraphics.BUTTON();
		}
	}

	/// <summary>
	/// The DRAW_ fields repeat the DRAW_TYPE values as ints for comparison with OBJINFO.nType. img
	/// holds 50 standalone textures for loadImage and drawImage, apart from the GID groups; button
	/// slots are filled later by initGraphics.
	/// </summary>
	public LibGraphics()
	{
		this.DRAW_FILLRECT = 255;
		this.DRAW_IMG = 254;
		this.DRAW_LINE = 253;
		this.DRAW_RECT = 252;
		this.DRAW_CIRCLE = 221;
		this.DRAW_IMG_ROW = 220;
		this.DRAW_FILLTRIANGLE = 219;
		this.IMAGE_TEMP = 10;
		this.MAX_GID = 50;
		this.img = new Texture[50];
		this.MAX_BUTTON = 50;
		this.button = new LibGraphics.BUTTON[this.MAX_BUTTON];
	}

	/// <summary>
	/// Loads nCount textures named strFileName followed by 0, 1, 2 and so on into the first free
	/// GID slot, so "btn" with 3 loads btn0, btn1 and btn2. A name already present or a full table
	/// only prints an error and loads nothing. Resources.Load returns null for a missing asset, and
	/// the draw methods skip null textures.
	/// </summary>
	public virtual void loadGID(string strFileName, int nCount)
	{
		int i;
		if (this.getGIDIdx(strFileName) != -1)
		{
			MonoBehaviour.print(" ERROR!!!!!!! loadGID ---->  GID loaded!! !!!!! ");
		}
		else
		{
			int nEmpty = this.findEmptyGID();
			if (nEmpty == -1)
			{
				MonoBehaviour.print(" ERROR!!!!!!! loadGID ----> can't find empty GID array!!!!! ");
			}
			else
			{
				this.gid[nEmpty] = new LibGraphics.GID();
				this.gid[nEmpty].strRes = strFileName;
				this.gid[nEmpty].img = new Texture[nCount];
				this.gid[nEmpty].nTotalImage = nCount;
				for (i = 0; i < nCount; i++)
				{
					this.gid[nEmpty].img[i] = (Texture)Resources.Load(strFileName + i);
				}
			}
		}
	}

	/// <summary>
	/// Linear search by exact string match, returning the slot index or -1; empty slots and slots
	/// without a name are passed over.
	/// </summary>
	public virtual int getGIDIdx(string strRes)
	{
		int i = 0;
		for (i = 0; i < this.gid.Length; i++)
		{
			if (this.gid[i] != null && this.gid[i].strRes != null && this.gid[i].strRes.CompareTo(strRes) == 0)
			{
				return i;
			}
		}
		return -1;
	}

	/// <summary>
	/// Returns the lowest null slot, or -1 when all MAX_GID slots are in use.
	/// </summary>
	public virtual int findEmptyGID()
	{
		int i = 0;
		for (i = 0; i < this.gid.Length; i++)
		{
			if (this.gid[i] == null)
			{
				return i;
			}
		}
		return -1;
	}

	public virtual void loadImage(int idx, string strFileName)
	{
		this.img[idx] = (Texture)Resources.Load(strFileName);
	}

	/// <summary>
	/// Draws at natural size under whatever GUI.matrix is current; unlike the other draw methods it
	/// does not set the design-to-screen scale.
	/// </summary>
	public virtual void drawImage(int idx, int x, int y)
	{
		if (this.img[idx] == null)
		{
			return;
		}
		GUI.DrawTexture(new Rect(x, y, this.img[idx].width, this.img[idx].height), this.img[idx]);
	}

	/// <summary>
	/// Parses a binary animation file through LibFile, reading sequentially from position 0, so the
	/// stream must match this layout exactly: four header bytes, an animation count, then per
	/// animation an option byte and a frame count, and per frame an object count followed by the
	/// objects. nGroupIdx starts at -1 in all 15 entries so unlinked groups can be told apart;
	/// setAniGIDGroupID fills them later.
	/// </summary>
	public virtual LibGraphics.ANIMATIONINFO loadAniData(string strFileName)
	{
		int i = 0;
		int j = 0;
		int k = 0;
		LibFile libFile = new LibFile();
		libFile.loadFile(strFileName);
		LibGraphics.ANIMATIONINFO aniInfo = new LibGraphics.ANIMATIONINFO();
		for (i = 0; i < aniInfo.nGroupIdx.Length; i++)
		{
			aniInfo.nGroupIdx[i] = -1;
		}
		libFile.nLoadFilePos = 0;
		aniInfo.headerInfo[0] = libFile.fsReadByte();
		aniInfo.headerInfo[1] = libFile.fsReadByte();
		aniInfo.headerInfo[2] = libFile.fsReadByte();
		aniInfo.headerInfo[3] = libFile.fsReadByte();
		aniInfo.nTotalAniData = libFile.fsReadByte();
		aniInfo.nTotalImageGroup = 0;
		aniInfo.ani = new LibGraphics.ONEANIMATIONINFO[aniInfo.nTotalAniData];
		for (i = 0; i < aniInfo.nTotalAniData; i++)
		{
			aniInfo.ani[i] = new LibGraphics.ONEANIMATIONINFO();
			aniInfo.ani[i].nOption = (byte)libFile.fsReadUByte();
			aniInfo.ani[i].nTotalFrame = (byte)libFile.fsReadUByte();
			if (aniInfo.ani[i].nTotalFrame != 0)
			{
				aniInfo.ani[i].frame = new LibGraphics.FRAMEINFO[aniInfo.ani[i].nTotalFrame];
				for (j = 0; j < aniInfo.ani[i].nTotalFrame; j++)
				{
					aniInfo.ani[i].frame[j] = new LibGraphics.FRAMEINFO();
					aniInfo.ani[i].frame[j].nTotalObj = (byte)libFile.fsReadUByte();
					// The ten option bytes and the area list are stored only for frames that have
					// at least one object; a frame with zero objects is followed directly by the
					// next frame's object count.
					if (aniInfo.ani[i].frame[j].nTotalObj != 0)
					{
						aniInfo.ani[i].frame[j].obj = new LibGraphics.OBJINFO[aniInfo.ani[i].frame[j].nTotalObj];
						for (k = 0; k < aniInfo.ani[i].frame[j].nTotalObj; k++)
						{
							aniInfo.ani[i].frame[j].obj[k] = new LibGraphics.OBJINFO();
							aniInfo.ani[i].frame[j].obj[k].x = libFile.fsReadShort();
							aniInfo.ani[i].frame[j].obj[k].y = libFile.fsReadShort();
							aniInfo.ani[i].frame[j].obj[k].nImageGroupIdx = libFile.fsReadShort();
							aniInfo.ani[i].frame[j].obj[k].nImageNum = libFile.fsReadShort();
							// The stored type is one less than the file byte, so a file value of
							// 255 becomes 254 (DRAW_IMG) and 221 becomes 220 (DRAW_IMG_ROW); a
							// file byte of 0 wraps to 255.
							aniInfo.ani[i].frame[j].obj[k].nType = (byte)(libFile.fsReadUByte() - 1);
							aniInfo.ani[i].frame[j].obj[k].nInfoNum = libFile.fsReadShort();
						}
						for (k = 0; k < 10; k++)
						{
							// nOption[9] is read by drawAni as the frame's delay in calls.
							aniInfo.ani[i].frame[j].nOption[k] = libFile.fsReadByte();
						}
						aniInfo.ani[i].frame[j].nTotalAreaInfo = (byte)libFile.fsReadUByte();
						if (aniInfo.ani[i].frame[j].nTotalAreaInfo != 0)
						{
							aniInfo.ani[i].frame[j].areaInfo = new LibGraphics.AREAINFO[aniInfo.ani[i].frame[j].nTotalAreaInfo];
							for (k = 0; k < aniInfo.ani[i].frame[j].nTotalAreaInfo; k++)
							{
								aniInfo.ani[i].frame[j].areaInfo[k] = new LibGraphics.AREAINFO();
								// dx and dy are the far corner, not a size; getAreaW and getAreaH
								// subtract x and y from them.
								aniInfo.ani[i].frame[j].areaInfo[k].x = libFile.fsReadShort();
								aniInfo.ani[i].frame[j].areaInfo[k].y = libFile.fsReadShort();
								aniInfo.ani[i].frame[j].areaInfo[k].dx = libFile.fsReadShort();
								aniInfo.ani[i].frame[j].areaInfo[k].dy = libFile.fsReadShort();
								aniInfo.ani[i].frame[j].areaInfo[k].nType = (byte)libFile.fsReadUByte();
							}
						}
					}
				}
			}
		}
		// Effects follow all animations in the file; each DRAW_IMG object picks one by its
		// nInfoNum.
		aniInfo.nTotalEffect = libFile.fsReadShort();
		if (aniInfo.nTotalEffect != 0)
		{
			aniInfo.effect = new LibGraphics.EFFECTINFO[aniInfo.nTotalEffect];
			for (i = 0; i < aniInfo.nTotalEffect; i++)
			{
				// Each effect is packed into one 32-bit int: nEff[0] from bits 31-30, nEff[1] from
				// 29-28, nEffGrade[1] from 27-22, nEffGrade[2] from 21-17, nEff[3] from 16-12,
				// nEff[4] from 11-10 and nEffGrade[4] from 9-6. The masks keep only those bits, so
				// the sign carried in by the arithmetic shift of the signed int does not leak into
				// any field.
				int nEffectBits = libFile.fsReadInt();
				aniInfo.effect[i] = new LibGraphics.EFFECTINFO();
				for (j = 0; j < 5; j++)
				{
					aniInfo.effect[i].nEff[j] = 0;
					aniInfo.effect[i].nEffGrade[j] = 0;
				}
				aniInfo.effect[i].nEff[0] = (nEffectBits >> 30 & 3);
				aniInfo.effect[i].nEff[1] = (nEffectBits >> 28 & 3);
				aniInfo.effect[i].nEffGrade[1] = (nEffectBits >> 22 & 63);
				aniInfo.effect[i].nEffGrade[2] = (nEffectBits >> 17 & 31);
				// Slot 2 has no mode bits of its own; any nonzero grade marks it as a rotation.
				if (aniInfo.effect[i].nEffGrade[2] != 0)
				{
					aniInfo.effect[i].nEff[2] = (int)LibGraphics.EFFECT.PIXEL_OP_ROTATE;
				}
				aniInfo.effect[i].nEff[3] = (nEffectBits >> 12 & 31);
				aniInfo.effect[i].nEff[4] = (nEffectBits >> 10 & 3);
				aniInfo.effect[i].nEffGrade[4] = (nEffectBits >> 6 & 15);
			}
		}
		libFile = null;
		return aniInfo;
	}

	/// <summary>
	/// Breaks every reference inside the structure, leaving the caller's ANIMATIONINFO with null
	/// arrays. Textures are not touched because they belong to the GID table and are released by
	/// freeGIDStrResID or freeGIDAll. drawAni treats the emptied object as finished, since it
	/// checks for a null ani array.
	/// </summary>
	public virtual void freeAniData(LibGraphics.ANIMATIONINFO anis)
	{
		int i = 0;
		int j = 0;
		int k = 0;
		for (i = 0; i < anis.nTotalAniData; i++)
		{
			if (anis.ani[i].nTotalFrame != 0)
			{
				for (j = 0; j < anis.ani[i].nTotalFrame; j++)
				{
					if (anis.ani[i].frame[j].nTotalObj != 0)
					{
						for (k = 0; k < anis.ani[i].frame[j].nTotalObj; k++)
						{
							anis.ani[i].frame[j].obj[k] = null;
						}
						anis.ani[i].frame[j].nOption = null;
						if (anis.ani[i].frame[j].nTotalAreaInfo != 0)
						{
							for (k = 0; k < anis.ani[i].frame[j].nTotalAreaInfo; k++)
							{
								anis.ani[i].frame[j].areaInfo[k] = null;
							}
							anis.ani[i].frame[j].areaInfo = null;
						}
					}
					anis.ani[i].frame[j].obj = null;
					anis.ani[i].frame[j] = null;
				}
				anis.ani[i].frame = null;
			}
			anis.ani[i] = null;
		}
		anis.ani = null;
		if (anis.nTotalEffect != 0)
		{
			for (i = 0; i < anis.nTotalEffect; i++)
			{
				anis.effect[i].nEff = null;
				anis.effect[i].nEffGrade = null;
				anis.effect[i] = null;
			}
			anis.effect = null;
		}
		anis.headerInfo = null;
		anis.nGroupIdx = null;
		anis = null;
	}

	/// <summary>
	/// Links group number nGroupId used in the animation file to the GID slot loaded under strRes.
	/// Call it after loadGID, otherwise the entry becomes -1; nGroupId must be below 15.
	/// </summary>
	public virtual void setAniGIDGroupID(LibGraphics.ANIMATIONINFO anis, int nGroupId, string strRes)
	{
		anis.nGroupIdx[nGroupId] = this.getGIDIdx(strRes);
	}

	/// <summary>
	/// A nonzero value is added to every frame delay in drawAni; zero leaves the file's delays as
	/// they are.
	/// </summary>
	public virtual void setAniDelay(int n)
	{
		this.nDelay = n;
	}

	/// <summary>
	/// Applies the effect's flip, scale and alpha, then draws under the design-to-screen matrix.
	/// The flip moves the origin to the far edge and negates the size, which makes GUI.DrawTexture
	/// draw the texture mirrored in place. Scaling comes after the flip, so a mirrored image stays
	/// anchored at x plus the unscaled width and grows or shrinks toward the left.
	/// </summary>
	public virtual void drawImageGID(int nGroupIdx, int nImgIdx, int x, int y, LibGraphics.EFFECTINFO eff)
	{
		if (this.gid[nGroupIdx] == null)
		{
			return;
		}
		if (this.gid[nGroupIdx].img[nImgIdx] == null)
		{
			return;
		}
		int imgW = this.gid[nGroupIdx].img[nImgIdx].width;
		int imgH = this.gid[nGroupIdx].img[nImgIdx].height;
		// Each nEff slot has its own set of modes, which is why several EFFECT names share a
		// value: 1 is REVERSE_H in slot 0, SIZE_EXPAND in slot 1 and ALPHA in slot 4.
		int nFlip = eff.nEff[0];
		if (nFlip == (int)LibGraphics.EFFECT.PIXEL_OP_REVERSE_H)
		{
			x += imgW;
			imgW *= -1;
		}
		else if (nFlip == (int)LibGraphics.EFFECT.PIXEL_OP_REVERSE_V)
		{
			y += imgH;
			imgH *= -1;
		}
		else if (nFlip == (int)LibGraphics.EFFECT.PIXEL_OP_REVERSE_H_V)
		{
			x += imgW;
			imgW *= -1;
			y += imgH;
			imgH *= -1;
		}
		// A grade of 3 gives a factor of 1.6 when expanding and 0.7 when reducing; sizes are
		// truncated to whole pixels.
		float fScale = 1f;
		int nSize = eff.nEff[1];
		if (nSize == (int)LibGraphics.EFFECT.PIXEL_OP_SIZE_EXPAND)
		{
			fScale = 1f + eff.nEffGrade[1] * 0.2f;
			imgW = (int)(imgW * fScale);
			imgH = (int)(imgH * fScale);
		}
		else if (nSize == (int)LibGraphics.EFFECT.PIXEL_OP_SIZE_REDUCE)
		{
			fScale = 1f - eff.nEffGrade[1] * 0.1f;
			imgW = (int)(imgW * fScale);
			imgH = (int)(imgH * fScale);
		}
		// Alpha is set on the shared GUI.color, one grade step lowering it by 0.1, so grade 4
		// draws at 0.6. It is put back to 1 after drawing so later GUI calls are not faded;
		// nEff[4] values other than NONE and ALPHA leave the current alpha as it is.
		int nAlpha = eff.nEff[4];
		if (nAlpha == (int)LibGraphics.EFFECT.PIXEL_OP_NONE)
		{
			Color color = GUI.color;
			color.a = 1f;
			GUI.color = color;
		}
		else if (nAlpha == (int)LibGraphics.EFFECT.PIXEL_OP_ALPHA)
		{
			float fAlpha = 1f - eff.nEffGrade[4] * 0.1f;
			Color color2 = GUI.color;
			color2.a = fAlpha;
			GUI.color = color2;
		}
		GUI.matrix = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, new Vector3(this.wRatio, this.hRatio, 1f));
		GUI.DrawTexture(new Rect(x, y, imgW, imgH), this.gid[nGroupIdx].img[nImgIdx]);
		int nAlphaAfter = eff.nEff[4];
		if (nAlphaAfter == (int)LibGraphics.EFFECT.PIXEL_OP_ALPHA)
		{
			Color color3 = GUI.color;
			color3.a = 1f;
			GUI.color = color3;
		}
	}

	/// <summary>
	/// Plain variant: natural size under the design-to-screen matrix, with no effects and no change
	/// to GUI.color.
	/// </summary>
	public virtual void drawImageGID(int nGroupIdx, int nImgIdx, int x, int y)
	{
		if (this.gid[nGroupIdx] == null)
		{
			return;
		}
		if (this.gid[nGroupIdx].img[nImgIdx] == null)
		{
			return;
		}
		int width = this.gid[nGroupIdx].img[nImgIdx].width;
		int height = this.gid[nGroupIdx].img[nImgIdx].height;
		GUI.matrix = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, new Vector3(this.wRatio, this.hRatio, 1f));
		GUI.DrawTexture(new Rect(x, y, width, height), this.gid[nGroupIdx].img[nImgIdx]);
	}

	/// <summary>
	/// Same flip and scale handling as the GID variant, but for the standalone img array and
	/// without the alpha step.
	/// </summary>
	public virtual void drawImage(int idx, int x, int y, LibGraphics.EFFECTINFO eff)
	{
		if (this.img[idx] == null)
		{
			return;
		}
		int imgW = this.img[idx].width;
		int imgH = this.img[idx].height;
		int nFlip = eff.nEff[0];
		if (nFlip == (int)LibGraphics.EFFECT.PIXEL_OP_REVERSE_H)
		{
			x += imgW;
			imgW *= -1;
		}
		else if (nFlip == (int)LibGraphics.EFFECT.PIXEL_OP_REVERSE_V)
		{
			y += imgH;
			imgH *= -1;
		}
		else if (nFlip == (int)LibGraphics.EFFECT.PIXEL_OP_REVERSE_H_V)
		{
			x += imgW;
			imgW *= -1;
			y += imgH;
			imgH *= -1;
		}
		float fScale = 1f;
		int nSize = eff.nEff[1];
		if (nSize == (int)LibGraphics.EFFECT.PIXEL_OP_SIZE_EXPAND)
		{
			fScale = 1f + eff.nEffGrade[1] * 0.2f;
			imgW = (int)(imgW * fScale);
			imgH = (int)(imgH * fScale);
		}
		else if (nSize == (int)LibGraphics.EFFECT.PIXEL_OP_SIZE_REDUCE)
		{
			fScale = 1f - eff.nEffGrade[1] * 0.1f;
			imgW = (int)(imgW * fScale);
			imgH = (int)(imgH * fScale);
		}
		GUI.matrix = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, new Vector3(this.wRatio, this.hRatio, 1f));
		GUI.DrawTexture(new Rect(x, y, imgW, imgH), this.img[idx]);
	}

	/// <summary>
	/// Draws only rate percent of the image, measured from the edge named by dir. The outer group
	/// places the full image rectangle and the inner group cuts it to the clip rectangle. The
	/// texture is then offset inside the clip so the kept part lines up with its place in the full
	/// image. rate above 100 is capped at 100.
	/// </summary>
	public virtual void drawClip_ImageGID(int nGroupIdx, int nImgIdx, int x, int y, LibGraphics.EFFECTINFO eff, int dir, int rate)
	{
		int clipX = 0;
		int clipY = 0;
		int clipW = 0;
		int clipH = 0;
		int nLen = 0;
		int drawX = 0;
		int drawY = 0;
		if (rate > 100)
		{
			rate = 100;
		}
		if (this.gid[nGroupIdx] == null)
		{
			return;
		}
		if (this.gid[nGroupIdx].img[nImgIdx] == null)
		{
			return;
		}
		int imgW = this.gid[nGroupIdx].img[nImgIdx].width;
		int imgH = this.gid[nGroupIdx].img[nImgIdx].height;
		int nFlip = eff.nEff[0];
		if (nFlip == (int)LibGraphics.EFFECT.PIXEL_OP_REVERSE_H)
		{
			x += imgW;
			imgW *= -1;
		}
		else if (nFlip == (int)LibGraphics.EFFECT.PIXEL_OP_REVERSE_V)
		{
			y += imgH;
			imgH *= -1;
		}
		else if (nFlip == (int)LibGraphics.EFFECT.PIXEL_OP_REVERSE_H_V)
		{
			x += imgW;
			imgW *= -1;
			y += imgH;
			imgH *= -1;
		}
		float fScale = 1f;
		int nSize = eff.nEff[1];
		if (nSize == (int)LibGraphics.EFFECT.PIXEL_OP_SIZE_EXPAND)
		{
			fScale = 1f + eff.nEffGrade[1] * 0.2f;
			imgW = (int)(imgW * fScale);
			imgH = (int)(imgH * fScale);
		}
		else if (nSize == (int)LibGraphics.EFFECT.PIXEL_OP_SIZE_REDUCE)
		{
			fScale = 1f - eff.nEffGrade[1] * 0.1f;
			imgW = (int)(imgW * fScale);
			imgH = (int)(imgH * fScale);
		}
		GUI.matrix = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, new Vector3(this.wRatio, this.hRatio, 1f));
		GUI.BeginGroup(new Rect(x, y, imgW, imgH));
		// A dir outside CLIP_DIR leaves the clip rectangle at zero size, so nothing is drawn.
		if (dir == (int)LibGraphics.CLIP_DIR.LEFT)
		{
			nLen = imgW * rate / 100;
			clipX = 0;
			clipY = 0;
			clipW = nLen;
			clipH = imgH;
			drawX = 0;
			drawY = 0;
		}
		else if (dir == (int)LibGraphics.CLIP_DIR.RIGHT)
		{
			nLen = imgW * rate / 100;
			clipX = imgW - nLen;
			clipY = 0;
			clipW = nLen;
			clipH = imgH;
			drawX = -imgW + nLen;
			drawY = 0;
		}
		else if (dir == (int)LibGraphics.CLIP_DIR.UP)
		{
			nLen = imgH * rate / 100;
			clipX = 0;
			clipY = 0;
			clipW = imgW;
			clipH = nLen;
			drawX = 0;
			drawY = 0;
		}
		else if (dir == (int)LibGraphics.CLIP_DIR.DOWN)
		{
			nLen = imgH * rate / 100;
			clipX = 0;
			clipY = imgH - nLen;
			clipW = imgW;
			clipH = nLen;
			drawX = 0;
			drawY = -imgH + nLen;
		}
		GUI.BeginGroup(new Rect(clipX, clipY, clipW, clipH));
		GUI.DrawTexture(new Rect(drawX, drawY, imgW, imgH), this.gid[nGroupIdx].img[nImgIdx]);
		GUI.EndGroup();
		GUI.EndGroup();
	}

	/// <summary>
	/// Unscaled, effect-free variant of the clip drawing above.
	/// </summary>
	public virtual void drawClip_ImageGID(int nGroupIdx, int nImgIdx, int x, int y, int dir, int rate)
	{
		int clipX = 0;
		int clipY = 0;
		int clipW = 0;
		int clipH = 0;
		int nLen = 0;
		int drawX = 0;
		int drawY = 0;
		if (rate > 100)
		{
			rate = 100;
		}
		if (this.gid[nGroupIdx] == null)
		{
			return;
		}
		if (this.gid[nGroupIdx].img[nImgIdx] == null)
		{
			return;
		}
		int width = this.gid[nGroupIdx].img[nImgIdx].width;
		int height = this.gid[nGroupIdx].img[nImgIdx].height;
		GUI.matrix = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, new Vector3(this.wRatio, this.hRatio, 1f));
		GUI.BeginGroup(new Rect(x, y, width, height));
		if (dir == (int)LibGraphics.CLIP_DIR.LEFT)
		{
			nLen = width * rate / 100;
			clipX = 0;
			clipY = 0;
			clipW = nLen;
			clipH = height;
			drawX = 0;
			drawY = 0;
		}
		else if (dir == (int)LibGraphics.CLIP_DIR.RIGHT)
		{
			nLen = width * rate / 100;
			clipX = width - nLen;
			clipY = 0;
			clipW = nLen;
			clipH = height;
			drawX = -width + nLen;
			drawY = 0;
		}
		else if (dir == (int)LibGraphics.CLIP_DIR.UP)
		{
			nLen = height * rate / 100;
			clipX = 0;
			clipY = 0;
			clipW = width;
			clipH = nLen;
			drawX = 0;
			drawY = 0;
		}
		else if (dir == (int)LibGraphics.CLIP_DIR.DOWN)
		{
			nLen = height * rate / 100;
			clipX = 0;
			clipY = height - nLen;
			clipW = width;
			clipH = nLen;
			drawX = 0;
			drawY = -height + nLen;
		}
		GUI.BeginGroup(new Rect(clipX, clipY, clipW, clipH));
		GUI.DrawTexture(new Rect(drawX, drawY, width, height), this.gid[nGroupIdx].img[nImgIdx]);
		GUI.EndGroup();
		GUI.EndGroup();
	}

	/// <summary>
	/// Clipped counterpart of drawAniOneFrame: each object of the frame is cut by the same dir and
	/// rate, measured against its own image rather than the whole frame.
	/// </summary>
	public virtual void drawClip_AniOneImage(LibGraphics.ANIMATIONINFO anis, int x, int y, int nAniNum, int nFrame, int dir, int rate)
	{
		if (anis.ani[nAniNum].nTotalFrame == 0)
		{
			return;
		}
		if (anis.ani[nAniNum].frame[nFrame].nTotalObj == 0)
		{
			return;
		}
		for (int i = 0; i < anis.ani[nAniNum].frame[nFrame].nTotalObj; i++)
		{
			int objX = x + anis.ani[nAniNum].frame[nFrame].obj[i].x;
			int objY = y + anis.ani[nAniNum].frame[nFrame].obj[i].y;
			int nType = anis.ani[nAniNum].frame[nFrame].obj[i].nType;
			if (nType == this.DRAW_IMG_ROW)
			{
				this.drawClip_ImageGID(anis.nGroupIdx[anis.ani[nAniNum].frame[nFrame].obj[i].nImageGroupIdx], anis.ani[nAniNum].frame[nFrame].obj[i].nImageNum, objX, objY, dir, rate);
			}
			else if (nType == this.DRAW_IMG)
			{
				this.drawClip_ImageGID(anis.nGroupIdx[anis.ani[nAniNum].frame[nFrame].obj[i].nImageGroupIdx], anis.ani[nAniNum].frame[nFrame].obj[i].nImageNum, objX, objY, anis.effect[anis.ani[nAniNum].frame[nFrame].obj[i].nInfoNum], dir, rate);
			}
		}
	}

	/// <summary>
	/// Draws one frame's objects in stored order at (x, y) plus each object's offset, so later
	/// objects cover earlier ones. An object's group number is mapped through anis.nGroupIdx to a
	/// GID slot. DRAW_IMG_ROW objects are drawn plain, DRAW_IMG objects with the effect at
	/// nInfoNum, and other types are skipped.
	/// </summary>
	public virtual void drawAniOneFrame(LibGraphics.ANIMATIONINFO anis, int x, int y, int nAniNum, int nFrame)
	{
		if (anis.ani[nAniNum].nTotalFrame == 0)
		{
			return;
		}
		if (anis.ani[nAniNum].frame[nFrame].nTotalObj == 0)
		{
			return;
		}
		for (int i = 0; i < anis.ani[nAniNum].frame[nFrame].nTotalObj; i++)
		{
			int objX = x + anis.ani[nAniNum].frame[nFrame].obj[i].x;
			int objY = y + anis.ani[nAniNum].frame[nFrame].obj[i].y;
			int nType = anis.ani[nAniNum].frame[nFrame].obj[i].nType;
			if (nType == this.DRAW_IMG_ROW)
			{
				this.drawImageGID(anis.nGroupIdx[anis.ani[nAniNum].frame[nFrame].obj[i].nImageGroupIdx], anis.ani[nAniNum].frame[nFrame].obj[i].nImageNum, objX, objY);
			}
			else if (nType == this.DRAW_IMG)
			{
				this.drawImageGID(anis.nGroupIdx[anis.ani[nAniNum].frame[nFrame].obj[i].nImageGroupIdx], anis.ani[nAniNum].frame[nFrame].obj[i].nImageNum, objX, objY, anis.effect[anis.ani[nAniNum].frame[nFrame].obj[i].nInfoNum]);
			}
		}
	}

	/// <summary>
	/// Draws the ticker's current frame and advances the ticker at most once per call. Returns true
	/// when the animation wraps from its last frame to its first, or when there is nothing to draw;
	/// a stopped ticker keeps showing its frame and returns false. With setAniDelay at 0 and a
	/// frame delay of 2, ticker.nDelay counts 0, 1, 2 over three calls and the frame advances on
	/// the third; with setAniDelay 1 and a frame delay of 0, the delay is taken as 1 and becomes 2.
	/// </summary>
	public virtual bool drawAni(LibGraphics.ANIMATIONINFO anis, int x, int y, int nAniNum, LibGraphics.ANITICKER ticker)
	{
		if (anis == null)
		{
			return true;
		}
		if (anis.ani == null || nAniNum >= anis.nTotalAniData)
		{
			return true;
		}
		// A ticker left past the end, for instance from a longer animation, restarts at frame 0.
		if (ticker.nTic >= anis.ani[nAniNum].nTotalFrame)
		{
			ticker.nTic = 0;
		}
		// An animation with no frames counts as finished at once unless the ticker is stopped.
		if (anis.ani[nAniNum].nTotalFrame == 0)
		{
			return !ticker.bStop;
		}
		this.drawAniOneFrame(anis, x, y, nAniNum, ticker.nTic);
		int nFrameDelay = 0;
		if (this.nDelay == 0)
		{
			nFrameDelay = anis.ani[nAniNum].frame[ticker.nTic].nOption[9];
		}
		else
		{
			nFrameDelay = ((anis.ani[nAniNum].frame[ticker.nTic].nOption[9] == 0) ? 1 : anis.ani[nAniNum].frame[ticker.nTic].nOption[9]);
			nFrameDelay += this.nDelay;
		}
		if (ticker.bStop)
		{
			return false;
		}
		// The frame is already drawn at this point, so a change of nTic shows on the next call.
		if (ticker.nDelay >= nFrameDelay)
		{
			ticker.nDelay = 0;
			if (ticker.nTic < anis.ani[nAniNum].nTotalFrame - 1)
			{
				ticker.nTic += 1;
				return false;
			}
			ticker.nTic = 0;
			return true;
		}
		else
		{
			ticker.nDelay += 1;
		}
		return false;
	}

	/// <summary>
	/// Low nibble of nAlign: 1 returns the full width, so the caller's x becomes the right end; 2
	/// returns half, centring on x; anything else keeps x as the left end.
	/// </summary>
	public virtual float GetHorAlign(float width, int nAlign)
	{
		if ((nAlign & 15) == 1)
		{
			return width;
		}
		if ((nAlign & 15) == 2)
		{
			return width / 2f;
		}
		return 0f;
	}

	/// <summary>
	/// Same scheme on the high nibble: 16 gives the full height and 32 half of it.
	/// </summary>
	public virtual float GetVerAlign(float height, int nAlign)
	{
		if ((nAlign & 240) == 16)
		{
			return height;
		}
		if ((nAlign & 240) == 32)
		{
			return height / 2f;
		}
		return 0f;
	}

	/// <summary>
	/// Writes a duration in seconds as mm:ss:cc, drawing each character as one frame of animation
	/// nAniIdx: digits use frames 0 to 9 and the colon frame 10. Each glyph is a cell w wide, and
	/// the string is aligned on (x, y) by nAnchor. The return value is the x of the first cell
	/// after alignment. For example, 75.5 seconds gives 1 minute, 15 seconds and 50 centiseconds,
	/// drawn as 01:15:50.
	/// </summary>
	public virtual int drawNumberTime(int x, int y, float nNum, int nAnchor, LibGraphics.ANIMATIONINFO ani, int nAniIdx, int w, int h)
	{
		// The sign is dropped; only digits and the colon are drawn.
		if (nNum < 0f)
		{
			nNum = -nNum;
		}
		int nCentisec = (int)(nNum % 1f / 0.01f);
		int nSec = (int)(nNum / 1f % 60f);
		int nMin = (int)(nNum / 60f);
		string strCentisec;
		if (nCentisec < 10)
		{
			strCentisec = "0" + nCentisec;
		}
		else
		{
			strCentisec = nCentisec.ToString();
		}
		string strSec;
		if (nSec < 10)
		{
			strSec = "0" + nSec;
		}
		else
		{
			strSec = nSec.ToString();
		}
		string strMin;
		if (nMin < 10)
		{
			// Minutes are not capped, so 100 minutes or more adds a glyph and widens the aligned
			// string.
			strMin = "0" + nMin;
		}
		else
		{
			strMin = nMin.ToString();
		}
		string strTime = strMin + ":" + strSec + ":" + strCentisec;
		this.debugString = strTime;
		int nLen = strTime.Length;
		// Moving to the cell centre before aligning makes the anchor work on whole cells: with w
		// 20 and a five-glyph string, a centred anchor shifts x left by 50 from that centre.
		x += w / 2;
		y += h / 2;
		int nTotalW = nLen * w;
		x = (int)(x - this.GetHorAlign(nTotalW, nAnchor));
		y = (int)(y - this.GetVerAlign(h, nAnchor));
		int result = 0;
		for (int i = 0; i < nLen; i++)
		{
			if (i == 0)
			{
				result = x;
			}
			string strChar = strTime.Substring(i, 1);
			int nFrame;
			if (strChar == ":")
			{
				nFrame = 10;
			}
			else
			{
				nFrame = int.Parse(strChar);
			}
			this.drawAniOneFrame(ani, x, y, nAniIdx, nFrame);
			x += w;
		}
		return result;
	}

	/// <summary>
	/// Draws the absolute value with at most one decimal, using frame 10 for the point and the same
	/// cell alignment as drawNumber. The invariant culture keeps the separator a dot whatever the
	/// device locale. For example, 12.345 formats as "12.345" with the point at index 2, so four
	/// glyphs are drawn: 12.3. A whole number such as 7 has no point and draws one glyph.
	/// </summary>
	public virtual int drawNumberPoint(int x, int y, float nNum, int nAnchor, LibGraphics.ANIMATIONINFO ani, int nAniIdx, int w, int h)
	{
		if (nNum < 0f)
		{
			nNum = -nNum;
		}
		string strNum = nNum.ToString(System.Globalization.CultureInfo.InvariantCulture);
		int nLen = strNum.Length;
		// Only the first decimal is drawn, so the width counts the glyphs up to it.
		int nPoint = strNum.IndexOf('.');
		if (nPoint >= 0 && nPoint + 2 < nLen)
		{
			nLen = nPoint + 2;
		}
		x += w / 2;
		y += h / 2;
		int nTotalW = nLen * w;
		x = (int)(x - this.GetHorAlign(nTotalW, nAnchor));
		y = (int)(y - this.GetVerAlign(h, nAnchor));
		int result = 0;
		bool bPoint = false;
		int nDecimals = 0;
		for (int i = 0; i < nLen; i++)
		{
			if (i == 0)
			{
				result = x;
			}
			string strChar = strNum.Substring(i, 1);
			int nFrame;
			if (strChar == ".")
			{
				nFrame = 10;
				bPoint = true;
			}
			else
			{
				if (bPoint)
				{
					nDecimals++;
					if (nDecimals > 1)
					{
						break;
					}
				}
				nFrame = int.Parse(strChar);
			}
			this.drawAniOneFrame(ani, x, y, nAniIdx, nFrame);
			x += w;
		}
		return result;
	}

	/// <summary>
	/// Integer version: each digit of the absolute value is drawn as frame 0 to 9 of nAniIdx in
	/// cells w wide, aligned on (x, y) by nAnchor. Returns the aligned x of the first digit.
	/// </summary>
	public virtual int drawNumber(int x, int y, int nNum, int nAnchor, LibGraphics.ANIMATIONINFO ani, int nAniIdx, int w, int h)
	{
		if (nNum < 0)
		{
			nNum = -nNum;
		}
		string strNum = nNum.ToString();
		int nLen = strNum.Length;
		x += w / 2;
		y += h / 2;
		int nTotalW = nLen * w;
		x = (int)(x - this.GetHorAlign(nTotalW, nAnchor));
		y = (int)(y - this.GetVerAlign(h, nAnchor));
		int result = 0;
		for (int i = 0; i < nLen; i++)
		{
			if (i == 0)
			{
				result = x;
			}
			string strChar = strNum.Substring(i, 1);
			int nFrame = int.Parse(strChar);
			this.drawAniOneFrame(ani, x, y, nAniIdx, nFrame);
			x += w;
		}
		return result;
	}

	/// <summary>
	/// Reads the frame's area list; index 0 is the one drawButton uses as the touch box. Each
	/// getArea method returns -1 when the frame, animation or area index is out of range.
	/// </summary>
	public virtual int getAreaX(LibGraphics.ANIMATIONINFO anis, int nAniNum, int nFrame, int index)
	{
		if (nFrame < 0)
		{
			return -1;
		}
		if (nAniNum >= anis.nTotalAniData)
		{
			return -1;
		}
		if (nFrame >= anis.ani[nAniNum].nTotalFrame)
		{
			return -1;
		}
		if (anis.ani[nAniNum].frame[nFrame].nTotalAreaInfo <= index)
		{
			return -1;
		}
		return anis.ani[nAniNum].frame[nFrame].areaInfo[index].x;
	}

	public virtual int getAreaY(LibGraphics.ANIMATIONINFO anis, int nAniNum, int nFrame, int index)
	{
		if (nFrame < 0)
		{
			return -1;
		}
		if (nAniNum >= anis.nTotalAniData)
		{
			return -1;
		}
		if (nFrame >= anis.ani[nAniNum].nTotalFrame)
		{
			return -1;
		}
		if (anis.ani[nAniNum].frame[nFrame].nTotalAreaInfo <= index)
		{
			return -1;
		}
		return anis.ani[nAniNum].frame[nFrame].areaInfo[index].y;
	}

	/// <summary>
	/// Width is the far x minus the near x, so an area from 10 to 60 gives 50.
	/// </summary>
	public virtual int getAreaW(LibGraphics.ANIMATIONINFO anis, int nAniNum, int nFrame, int index)
	{
		if (nFrame < 0)
		{
			return -1;
		}
		if (nAniNum >= anis.nTotalAniData)
		{
			return -1;
		}
		if (nFrame >= anis.ani[nAniNum].nTotalFrame)
		{
			return -1;
		}
		if (anis.ani[nAniNum].frame[nFrame].nTotalAreaInfo <= index)
		{
			return -1;
		}
		return anis.ani[nAniNum].frame[nFrame].areaInfo[index].dx - anis.ani[nAniNum].frame[nFrame].areaInfo[index].x;
	}

	public virtual int getAreaH(LibGraphics.ANIMATIONINFO anis, int nAniNum, int nFrame, int index)
	{
		if (nFrame < 0)
		{
			return -1;
		}
		if (nAniNum >= anis.nTotalAniData)
		{
			return -1;
		}
		if (nFrame >= anis.ani[nAniNum].nTotalFrame)
		{
			return -1;
		}
		if (anis.ani[nAniNum].frame[nFrame].nTotalAreaInfo <= index)
		{
			return -1;
		}
		return anis.ani[nAniNum].frame[nFrame].areaInfo[index].dy - anis.ani[nAniNum].frame[nFrame].areaInfo[index].y;
	}

	/// <summary>
	/// Call once per frame before drawing buttons, so drawButton appends from index 0 again. Slot
	/// nState values survive, so a pressed button keeps its over frame. At most MAX_BUTTON buttons
	/// can be registered between resets.
	/// </summary>
	public virtual void resetButton()
	{
		this.nTotalButton = 0;
	}

	/// <summary>
	/// While held, drawButton draws the normal frame without registering, getTouchButtonIdx ignores
	/// touches and getScrollPos freezes the position.
	/// </summary>
	public virtual void buttonHold(bool bValue)
	{
		this.bButtonHold = bValue;
	}

	/// <summary>
	/// Draws a button and registers its area 0 rectangle, converted to screen pixels, in the next
	/// button slot for getTouchButtonIdx. The slot's nState, set by getTouchButtonIdx on an earlier
	/// frame, chooses the over frame. Slots are matched by drawing order, so buttons must be drawn
	/// in the same order every frame. With bOnlyScreen, a button whose rectangle is not fully on
	/// screen is drawn but not registered.
	/// </summary>
	public virtual void drawButton(LibGraphics.ANIMATIONINFO anis, int nAniIdx, int nFrameIdx, int nOverFrameIdx, int x, int y, int nType, bool bOnlyScreen)
	{
		// With wRatio 2, x 100 and area x 10, the rectangle starts at screen x 220.
		int btnX = (int)((x + this.getAreaX(anis, nAniIdx, nFrameIdx, 0)) * this.wRatio);
		int btnY = (int)((y + this.getAreaY(anis, nAniIdx, nFrameIdx, 0)) * this.hRatio);
		int btnW = (int)(this.getAreaW(anis, nAniIdx, nFrameIdx, 0) * this.wRatio);
		int btnH = (int)(this.getAreaH(anis, nAniIdx, nFrameIdx, 0) * this.hRatio);
		if (this.bButtonHold)
		{
			this.drawAniOneFrame(anis, x, y, nAniIdx, nFrameIdx);
			return;
		}
		if (bOnlyScreen)
		{
			if (btnX >= 0 && btnX + btnW <= Screen.width && btnY >= 0 && btnY + btnH <= Screen.height)
			{
				this.drawAniOneFrame(anis, x, y, nAniIdx, (this.button[this.nTotalButton].nState == 0) ? nFrameIdx : nOverFrameIdx);
				this.button[this.nTotalButton].x = btnX;
				this.button[this.nTotalButton].y = btnY;
				this.button[this.nTotalButton].w = btnW;
				this.button[this.nTotalButton].h = btnH;
				this.button[this.nTotalButton].nType = nType;
				this.nTotalButton++;
				return;
			}
			this.drawAniOneFrame(anis, x, y, nAniIdx, nFrameIdx);
			return;
		}
		else
		{
			this.drawAniOneFrame(anis, x, y, nAniIdx, (this.button[this.nTotalButton].nState == 0) ? nFrameIdx : nOverFrameIdx);
			this.button[this.nTotalButton].x = btnX;
			this.button[this.nTotalButton].y = btnY;
			this.button[this.nTotalButton].w = btnW;
			this.button[this.nTotalButton].h = btnH;
			this.button[this.nTotalButton].nType = nType;
			this.nTotalButton++;
			return;
		}
	}

	/// <summary>
	/// Immediate-mode button that reads the first touch directly instead of the button table. It
	/// shows the over frame while that touch is strictly inside the area 0 rectangle and returns
	/// true only on the call where the touch ends there.
	/// </summary>
	public virtual bool drawButton(LibGraphics.ANIMATIONINFO anis, float x, float y, int nAniNum, int nFrameIdx, int nOverFrameIdx)
	{
		int btnX = (int)((float)(x + this.getAreaX(anis, nAniNum, nFrameIdx, 0)) * this.wRatio);
		int btnY = (int)((float)(y + this.getAreaY(anis, nAniNum, nFrameIdx, 0)) * this.hRatio);
		int btnW = (int)(this.getAreaW(anis, nAniNum, nFrameIdx, 0) * this.wRatio);
		int btnH = (int)(this.getAreaH(anis, nAniNum, nFrameIdx, 0) * this.hRatio);
		int touchCount = Input.touchCount;
		if (touchCount != 0)
		{
			Touch touch = Input.GetTouch(0);
			Vector2 position = touch.position;
			if (touch.phase == TouchPhase.Began || touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Moved || touch.phase == TouchPhase.Stationary)
			{
				float touchX = position.x;
				// Touch positions count y from the bottom while GUI rectangles count from the top,
				// so y is flipped.
				float touchY = Screen.height - position.y;
				if (!(touchX <= btnX) && !(touchX >= btnX + btnW) && !(touchY <= btnY) && !(touchY >= btnY + btnH))
				{
					this.drawAniOneFrame(anis, (int)x, (int)y, nAniNum, nOverFrameIdx);
					return touch.phase == TouchPhase.Ended;
				}
			}
		}
		this.drawAniOneFrame(anis, (int)x, (int)y, nAniNum, nFrameIdx);
		return false;
	}

	/// <summary>
	/// Sets up a list of nMenuCount items, each nMenuL long with nMenuOffSet between them, starting
	/// at nStartPos. nScrollLen is the distance from the first item's position to the last one's: 5
	/// items of 100 with gaps of 10 give 440. nEdgeLen is how far the list may pass either end
	/// before it is clamped. nScreenLen is the visible length used for snapping, and nVelocity
	/// divides fling speed.
	/// </summary>
	public virtual void setScroll(int nMenuCount, int nStartPos, int nMenuL, int nMenuOffSet, int nEdgeLen, int nScreenLen, int nType, int nVelocity, bool bHold)
	{
		this.nTempScrollPos = this.nScrollNowPos = this.nScrollPos = this.nScrollStartPos = nStartPos;
		this.nScrollLen = (nMenuL + nMenuOffSet) * nMenuCount - nMenuL - nMenuOffSet;
		this.nScrollEdgeLen = nEdgeLen;
		this.nScrollMenuLen = nMenuL;
		this.nScrollMenuOffSet = nMenuOffSet;
		this.nScrollMenuCount = nMenuCount;
		this.nScrollScreenLen = nScreenLen;
		this.bScrollHold = bHold;
		this.nScrollType = nType;
		this.nScrollVelocity = nVelocity;
	}

	/// <summary>
	/// Starts a spring-back toward nDestPos whose speed drops by 1 on each getScrollPos call. The
	/// start speed is i - 1 for the first i where 0 + 1 + ... + i exceeds the distance, so the
	/// decaying steps never overshoot. For a distance of 10 the sums pass 10 at i 5, the speed is
	/// 4, and the steps 4, 3, 2, 1 cover exactly 10. Any shortfall is made up one pixel per call in
	/// getScrollPos.
	/// </summary>
	public virtual void setBackMove(int nDestPos)
	{
		int i = 0;
		if (this.nScrollPos > nDestPos)
		{
			this.nScrollBackDestPos = nDestPos;
			this.bScrollBack = true;
			int nSum = 0;
			int nDist = this.nScrollPos - nDestPos;
			for (i = 0; i < nDist; i++)
			{
				nSum += i;
				if (nSum > nDist)
				{
					this.nBackVelocity = (i - 1) * -1f;
					return;
				}
			}
		}
		else if (this.nScrollPos < nDestPos)
		{
			this.nScrollBackDestPos = nDestPos;
			this.bScrollBack = true;
			int nSum = 0;
			int nDist = nDestPos - this.nScrollPos;
			for (i = 0; i < nDist; i++)
			{
				nSum += i;
				if (nSum > nDist)
				{
					this.nBackVelocity = i - 1;
					return;
				}
			}
		}
	}

	/// <summary>
	/// Returns the centre of item nMenu at the current position: at position 0, with items 100 long
	/// and gaps of 10, item 2 is centred at 270.
	/// </summary>
	public virtual int getScrollMenuPos(int nMenu)
	{
		return this.nScrollPos + (this.nScrollMenuLen + this.nScrollMenuOffSet) * nMenu + this.nScrollMenuLen / 2;
	}

	/// <summary>
	/// Positions decrease as the list advances, so item 3 with a stride of 110 sets the start minus
	/// 330.
	/// </summary>
	public virtual void setScrollMenuPos(int idx)
	{
		this.nScrollPos = this.nScrollStartPos - idx * (this.nScrollMenuLen + this.nScrollMenuOffSet);
	}

	/// <summary>
	/// Inverse of setScrollMenuPos. Integer division truncates toward zero, so a position 230 past
	/// the start with stride 110 gives item 2.
	/// </summary>
	public virtual int getScrollMenuIdx()
	{
		return (this.nScrollPos - this.nScrollStartPos) / (this.nScrollMenuLen + this.nScrollMenuOffSet) * -1;
	}

	/// <summary>
	/// Advances the scroller once and returns its position; call it once per frame. While dragging,
	/// the position follows the drag offset, clamped to nEdgeLen past either end. After release, an
	/// active spring-back runs first. Otherwise any fling velocity is applied and decays by 1 per
	/// call. Once it is gone, the list either springs back inside its ends or, with bHold, snaps to
	/// the most visible item.
	/// </summary>
	public virtual int getScrollPos()
	{
		if (this.bButtonHold)
		{
			return this.nScrollPos;
		}
		if (this.bPopup)
		{
			return this.nScrollPos;
		}
		if (this.bScroll)
		{
			this.nScrollPos = (int)(this.nScrollNowPos + this.nScrollX);
			if (this.nScrollPos >= this.nScrollStartPos + this.nScrollEdgeLen)
			{
				this.nScrollPos = this.nScrollStartPos + this.nScrollEdgeLen;
			}
			else if (this.nScrollPos <= this.nScrollStartPos - this.nScrollLen - this.nScrollEdgeLen)
			{
				this.nScrollPos = this.nScrollStartPos - this.nScrollLen - this.nScrollEdgeLen;
			}
		}
		else
		{
			// Remembering the resting position makes the next drag start from here.
			this.nScrollNowPos = this.nScrollPos;
			// The ends are checked only when no spring-back or fling is running, so a fling past
			// an end first comes to rest.
			if (!this.bScrollBack && this.nVelocityX == 0)
			{
				if (this.nScrollPos > this.nScrollStartPos)
				{
					this.setBackMove(this.nScrollStartPos);
				}
				else if (this.nScrollPos < this.nScrollStartPos - this.nScrollLen)
				{
					this.setBackMove(this.nScrollStartPos - this.nScrollLen);
				}
			}
		}
		if (this.bScrollBack)
		{
			this.nScrollPos = (int)(this.nScrollPos + this.nBackVelocity);
			if (this.nBackVelocity < 0f)
			{
				this.nBackVelocity += 1f;
			}
			else if (this.nBackVelocity > 0f)
			{
				this.nBackVelocity -= 1f;
			}
			// The spring-back ends only when the position meets the target exactly, and the fling
			// speed is cleared with it.
			if (this.nBackVelocity == 0f)
			{
				if (this.nScrollPos > this.nScrollBackDestPos)
				{
					this.nScrollPos--;
				}
				else if (this.nScrollPos < this.nScrollBackDestPos)
				{
					this.nScrollPos++;
				}
				else
				{
					this.bScrollBack = false;
					this.nVelocityX = 0;
				}
			}
		}
		else
		{
			this.nScrollPos += this.nVelocityX;
			if (this.nVelocityX < 0)
			{
				this.nVelocityX++;
				if (this.nScrollPos >= this.nScrollStartPos + this.nScrollEdgeLen)
				{
					this.nScrollPos = this.nScrollStartPos + this.nScrollEdgeLen;
					this.nVelocityX = 0;
				}
				else if (this.nScrollPos <= this.nScrollStartPos - this.nScrollLen - this.nScrollEdgeLen)
				{
					this.nScrollPos = this.nScrollStartPos - this.nScrollLen - this.nScrollEdgeLen;
					this.nVelocityX = 0;
				}
			}
			else if (this.nVelocityX > 0)
			{
				this.nVelocityX--;
				if (this.nScrollPos >= this.nScrollStartPos + this.nScrollEdgeLen)
				{
					this.nScrollPos = this.nScrollStartPos + this.nScrollEdgeLen;
					this.nVelocityX = 0;
				}
				else if (this.nScrollPos <= this.nScrollStartPos - this.nScrollLen - this.nScrollEdgeLen)
				{
					this.nScrollPos = this.nScrollStartPos - this.nScrollLen - this.nScrollEdgeLen;
					this.nVelocityX = 0;
				}
			}
			else if (this.bScrollHold && !this.bScroll)
			{
				// Picks the item with the largest visible length inside 0 to nScrollScreenLen; on
				// ties the first wins. With a screen of 300, items of 100 and gaps of 10 at
				// position -50, item 0 shows 50 and item 1 shows 100, so the list snaps to item 1.
				int nMaxVisible = 0;
				this.nScrollMenuPos = 0;
				for (int i = 0; i < this.nScrollMenuCount; i++)
				{
					int nMenuPos = this.nScrollPos + i * (this.nScrollMenuLen + this.nScrollMenuOffSet);
					int nVisible = this.nScrollMenuLen;
					if (nMenuPos > this.nScrollScreenLen)
					{
						nVisible = 0;
					}
					else if (nMenuPos < 0)
					{
						nVisible += nMenuPos;
					}
					else if (nMenuPos + nVisible > this.nScrollScreenLen)
					{
						nVisible -= nMenuPos + nVisible - this.nScrollScreenLen;
					}
					if (nMaxVisible < nVisible)
					{
						nMaxVisible = nVisible;
						this.nScrollMenuPos = i;
					}
				}
				if (this.nScrollPos != this.nScrollStartPos - this.nScrollMenuPos * (this.nScrollMenuLen + this.nScrollMenuOffSet))
				{
					this.setBackMove(this.nScrollStartPos - this.nScrollMenuPos * (this.nScrollMenuLen + this.nScrollMenuOffSet));
				}
			}
		}
		this.bScrollWork = false;
		this.bScrollWorkingForTouchCancle = false;
		// Any movement or running spring-back raises bScrollWork and bScrollWorkingForTouchCancle
		// for this call; both drop again on the next call that sees neither.
		if (this.nTempScrollPos != this.nScrollPos || this.bScrollBack)
		{
			this.bScrollWorkingForTouchCancle = true;
			this.nTempScrollPos = this.nScrollPos;
			this.bScrollWork = true;
			this.resetTouchInfo();
		}
		return this.nScrollPos;
	}

	/// <summary>
	/// Turns the drag offset and touch duration into a starting velocity: offset per millisecond
	/// times 1000, divided by nScrollVelocity. An offset of 200 over 0.1 seconds is 2 per
	/// millisecond, or 2000 per second; with nScrollVelocity 100 that gives a speed of 20. A zero
	/// nScrollVelocity disables flinging.
	/// </summary>
	public virtual void onFling(float nTouchTime)
	{
		long nTouchMs = (long)(nTouchTime * 1000f);
		if (this.nScrollVelocity == 0)
		{
			return;
		}
		this.nVelocityX = (int)((float)(this.nScrollX / nTouchMs) * 1000f / this.nScrollVelocity);
		this.nVelocityY = (int)((float)(this.nScrollY / nTouchMs) * 1000f / this.nScrollVelocity);
		// Below 2 on both axes the velocity is still kept, but the fling does not raise the
		// working flag.
		if (this.abs(this.nVelocityX) < 2 && this.abs(this.nVelocityY) < 2)
		{
			return;
		}
		this.bScrollWorkingForTouchCancle = true;
		this.resetTouchInfo();
	}

	/// <summary>
	/// Records the latest position of touch idx in Common and sets the drag offset from that
	/// touch's first position, doubling the horizontal part. getScrollPos applies nScrollX while
	/// bScroll stays true, until resetScroll.
	/// </summary>
	public virtual void onScroll(float lastTouchX, float lastTouchY, int idx)
	{
		Common.moveTouch[idx].x = lastTouchX;
		Common.moveTouch[idx].y = lastTouchY;
		float dx = Common.moveTouch[idx].x - Common.firstTouch[idx].x;
		float dy = Common.moveTouch[idx].y - Common.firstTouch[idx].y;
		this.nScrollX = dx * 2f;
		this.nScrollY = dy;
		this.bScroll = true;
		this.bScrollWorkingForTouchCancle = false;
		this.resetTouchInfo();
	}

	/// <summary>
	/// Ends a drag and cancels any spring-back; fling velocity is kept, and resetScrollVelocity
	/// clears it separately.
	/// </summary>
	public virtual void resetScroll()
	{
		this.nScrollX = this.nScrollY = 0f;
		this.bScrollBack = false;
		this.bScroll = false;
	}

	public virtual void resetScrollVelocity()
	{
		this.nVelocityX = this.nVelocityY = 0;
	}

	/// <summary>
	/// Restarts an animation from frame 0 with an empty delay count, not stopped.
	/// </summary>
	public virtual void resetTicker(LibGraphics.ANITICKER ticker)
	{
		ticker.nTic = 0;
		ticker.nDelay = 0;
		ticker.bStop = false;
		ticker.nPlayCount = 0;
	}

	public virtual void resetTouchInfo()
	{
	}

	public virtual int abs(int val)
	{
		if (val < 0)
		{
			val = -val;
		}
		return val;
	}

	/// <summary>
	/// Tests the first touch against every button registered this frame. Touch state 1 marks the
	/// touched button pressed, 2 only reports it, and 3 releases it and raises bTouchMenuWork. A
	/// button not under the touch, or any button when the state is 0, is released. A change of a
	/// button's state restarts its animation ticker.
	/// </summary>
	public virtual void getTouchButtonIdx()
	{
		this.nTouchMenuIdx = Common.EMPTY;
		if (this.bButtonHold)
		{
			return;
		}
		this.nTempTouchType = Common.nTouchState[0];
		for (int i = 0; i < this.nTotalButton; i++)
		{
			int nState = this.button[i].nState;
			if (this.nTempTouchType != 0 && StdScLib.math.isCollision((int)Common.nTouch[0].x, (int)(Screen.height - Common.nTouch[0].y), this.button[i].x, this.button[i].y, this.button[i].w, this.button[i].h))
			{
				if (Common.nTouchState[0] == 1)
				{
					this.button[i].nState = 1;
					this.nTouchMenuIdx = i;
				}
				else if (Common.nTouchState[0] == 2)
				{
					this.nTouchMenuIdx = i;
				}
				else if (Common.nTouchState[0] == 3)
				{
					this.button[i].nState = 0;
					this.nTouchMenuIdx = i;
					this.bTouchMenuWork = true;
				}
			}
			else
			{
				this.button[i].nState = 0;
			}
			if (this.button[i].nState != nState)
			{
				this.resetTicker(this.button[i].aniTicker);
			}
		}
		// bTouchMenuWork, raised on release, survives the rest of this call with the counter at 1.
		// It is cleared at the end of the next call, when the counter reaches 2.
		if (this.bTouchMenuWork)
		{
			this.nTouchMenuWorkDelayCnt++;
			if (this.nTouchMenuWorkDelayCnt > 1)
			{
				this.bTouchMenuWork = false;
				this.nTouchMenuWorkDelayCnt = 0;
			}
		}
	}

	/// <summary>
	/// Returns nTouchMenuIdx while bTouchMenuWork is up and the index is not negative, otherwise
	/// -1.
	/// </summary>
	public virtual int getTouchExcuteIdx()
	{
		if (this.nTouchMenuIdx >= 0 && this.bTouchMenuWork)
		{
			return this.nTouchMenuIdx;
		}
		return -1;
	}

	/// <summary>
	/// Destroys the textures of every GID slot named strResID and frees those slots for
	/// findEmptyGID.
	/// </summary>
	public virtual void freeGIDStrResID(string strResID)
	{
		int i = 0;
		int j = 0;
		for (i = 0; i < this.gid.Length; i++)
		{
			if (this.gid[i] != null)
			{
				if (this.gid[i].strRes.CompareTo(strResID) == 0)
				{
					for (j = 0; j < this.gid[i].nTotalImage; j++)
					{
						UnityEngine.Object.Destroy(this.gid[i].img[j]);
					}
					this.gid[i] = null;
				}
			}
		}
	}

	/// <summary>
	/// Destroys the textures of all loaded groups and empties the whole table. Animation data
	/// linked to these slots keeps its nGroupIdx values.
	/// </summary>
	public virtual void freeGIDAll()
	{
		int i = 0;
		int j = 0;
		for (i = 0; i < this.gid.Length; i++)
		{
			if (this.gid[i] != null)
			{
				for (j = 0; j < this.gid[i].nTotalImage; j++)
				{
					UnityEngine.Object.Destroy(this.gid[i].img[j]);
				}
				this.gid[i] = null;
			}
		}
	}

	public int DRAW_FILLRECT;

	public int DRAW_IMG;

	public int DRAW_LINE;

	public int DRAW_RECT;

	public int DRAW_CIRCLE;

	public int DRAW_IMG_ROW;

	public int DRAW_FILLTRIANGLE;

	public int IMAGE_TEMP;

	public int MAX_GID;

	public bool bAniPause;

	/// <summary>
	/// Extra delay added to every frame by drawAni, set by setAniDelay.
	/// </summary>
	public int nDelay;

	public Texture[] img;

	public LibGraphics.GID[] gid;

	/// <summary>
	/// Design-space size from initGraphics; wRatio and hRatio scale it to the screen.
	/// </summary>
	public float width;

	public float height;

	public float wRatio;

	public float hRatio;

	public string debugString;

	public object debugValue;

	public int MAX_BUTTON;

	/// <summary>
	/// Button slots filled by initGraphics; the first nTotalButton are the ones registered since
	/// the last resetButton.
	/// </summary>
	public LibGraphics.BUTTON[] button;

	public int nTotalButton;

	/// <summary>
	/// Index of the button under the touch after getTouchButtonIdx, or Common.EMPTY.
	/// </summary>
	public int nTouchMenuIdx;

	public bool bTouchMenuWork;

	public int nTouchMenuWorkDelayCnt;

	public int nTempTouchType;

	/// <summary>
	/// Drag offset from onScroll, with the horizontal part doubled.
	/// </summary>
	public float nScrollX;

	public float nScrollY;

	/// <summary>
	/// Fling speed added per getScrollPos call, decaying by 1 each call.
	/// </summary>
	public int nVelocityX;

	public int nVelocityY;

	public float nBackVelocity;

	public bool bScroll;

	public int nScrollStartPos;

	public int nScrollLen;

	public int nScrollEdgeLen;

	/// <summary>
	/// Current scroll position; it decreases as the list moves toward later items.
	/// </summary>
	public int nScrollPos;

	/// <summary>
	/// Position when the current drag began; the drag offset is added to it.
	/// </summary>
	public int nScrollNowPos;

	public bool bScrollBack;

	public int nScrollBackTic;

	public int nScrollMenuCount;

	public int nScrollBackDestPos;

	public int nScrollMenuLen;

	public int nScrollMenuOffSet;

	public int nScrollScreenLen;

	public int nScrollMenuPos;

	public bool bScrollHold;

	public int nScrollType;

	public int nScrollVelocity;

	public bool bScrollWork;

	public bool bScrollWorkingForTouchCancle;

	public int nTempScrollPos;

	/// <summary>
	/// When set, getScrollPos returns the position without change.
	/// </summary>
	public bool bPopup;

	public bool bButtonHold;

	/// <summary>
	/// Object types in animation frames; the DRAW_ fields hold the same values.
	/// </summary>
	[Serializable]
	public enum DRAW_TYPE
	{
		DRAW_FILLRECT = 255,
		DRAW_IMG = 254,
		DRAW_LINE = 253,
		DRAW_RECT = 252,
		DRAW_CIRCLE = 221,
		DRAW_IMG_ROW = 220,
		DRAW_FILLTRIANGLE = 219
	}

	/// <summary>
	/// Slot 0 uses NONE and the three REVERSE values, slot 1 SIZE_EXPAND and SIZE_REDUCE, and slot
	/// 4 ALPHA; loadAniData sets slot 2 to ROTATE.
	/// </summary>
	[Serializable]
	public enum EFFECT
	{
		PIXEL_OP_NONE,
		PIXEL_OP_REVERSE_H,
		PIXEL_OP_REVERSE_V,
		PIXEL_OP_REVERSE_H_V,
		PIXEL_OP_SIZE_REDUCE = 2,
		PIXEL_OP_SIZE_EXPAND = 1,
		PIXEL_OP_ROTATE = 5,
		PIXEL_OP_XOR,
		PIXEL_OP_AND,
		PIXEL_OP_OR,
		PIXEL_OP_MULTIPLY,
		PIXEL_OP_SCREEN,
		PIXEL_OP_LIGHTEN,
		PIXEL_OP_DODGE,
		PIXEL_OP_BURN,
		PIXEL_OP_GRAY,
		PIXEL_OP_WHITE,
		PIXEL_OP_BLACK,
		PIXEL_OP_RED,
		PIXEL_OP_ALPHA = 1,
		PIXEL_OP_BRIGHT,
		PIXEL_OP_DARK,
		PIXEL_OP_ANTI,
		PIXEL_OP_OVERLAY = 21,
		PIXEL_OP_INVERT,
		PIXEL_OP_BLUR,
		PIXEL_OP_BLUR_H,
		PIXEL_OP_BLUR_V,
		PIXEL_OP_MAX_R = 27,
		PIXEL_OP_MAX_G,
		PIXEL_OP_MAX_B
	}

	/// <summary>
	/// Edge from which drawClip_ImageGID measures the kept part.
	/// </summary>
	[Serializable]
	public enum CLIP_DIR
	{
		LEFT,
		RIGHT,
		UP,
		DOWN
	}

	/// <summary>
	/// One loaded texture group: strRes is the name given to loadGID, and img holds nTotalImage
	/// textures in file-number order.
	/// </summary>
	[Serializable]
	public class GID
	{
		public Texture[] img;

		public int nTotalImage;

		public int nIdx;

		public string strRes;
	}

	[Serializable]
	public class DRAWINFO
	{
		public short w;

		public short h;

		public int nColor;
	}

	[Serializable]
	public class DRAWINFO2
	{
		public short w;

		public short h;

		public short x2;

		public short y2;

		public int nColor;
	}

	/// <summary>
	/// Five effect slots, each a mode in nEff with its strength in nEffGrade at the same index.
	/// </summary>
	[Serializable]
	public class EFFECTINFO
	{
		public int[] nEff;

		public int[] nEffGrade;

		public EFFECTINFO()
		{
			this.nEff = new int[5];
			this.nEffGrade = new int[5];
		}
	}

	[Serializable]
	public class OBJINFO
	{
		public short x;

		public short y;

		public short dx;

		public short dy;

		public short nImageGroupIdx;

		public short nImageNum;

		public byte nType;

		public short nInfoNum;
	}

	[Serializable]
	public class AREAINFO
	{
		public short x;

		public short y;

		public short dx;

		public short dy;

		public byte nType;
	}

	/// <summary>
	/// nOption and areaInfo are filled only when the frame has objects.
	/// </summary>
	[Serializable]
	public class FRAMEINFO
	{
		public byte nTotalObj;

		public LibGraphics.OBJINFO[] obj;

		public byte nTotalAreaInfo;

		public LibGraphics.AREAINFO[] areaInfo;

		public int[] nOption;

		public int nDelay;

		public FRAMEINFO()
		{
			this.nOption = new int[10];
		}
	}

	[Serializable]
	public class ONEANIMATIONINFO
	{
		public byte nTotalFrame;

		public byte nOption;

		public LibGraphics.FRAMEINFO[] frame;
	}

	/// <summary>
	/// Root of a loaded animation file; nGroupIdx maps the file's group numbers to GID slots.
	/// </summary>
	[Serializable]
	public class ANIMATIONINFO
	{
		public byte[] headerInfo;

		public byte nTotalAniData;

		public short nTotalDrawInfo;

		public short nTotalDrawInfo2;

		public short nTotalEffect;

		public LibGraphics.ONEANIMATIONINFO[] ani;

		public LibGraphics.EFFECTINFO[] effect;

		public LibGraphics.DRAWINFO[] drawInfo;

		public LibGraphics.DRAWINFO2[] drawInfo2;

		public int[] nGroupIdx;

		public object nTotalImageGroup;

		public object nTotalGID;

		public string strGIDName;

		public ANIMATIONINFO()
		{
			this.headerInfo = new byte[4];
			this.nGroupIdx = new int[15];
		}
	}

	/// <summary>
	/// Screen-pixel rectangle from drawButton; nState is 1 while pressed and 0 otherwise.
	/// </summary>
	[Serializable]
	public class BUTTON
	{
		public int x;

		public int y;

		public int w;

		public int h;

		public int nType;

		public int nIdx;

		public int nState;

		public int nTempX;

		public int nTempY;

		public LibGraphics.ANITICKER aniTicker = new LibGraphics.ANITICKER();
	}

	/// <summary>
	/// Playback position for drawAni: nTic is the frame, and nDelay counts the calls spent on it.
	/// </summary>
	[Serializable]
	public class ANITICKER
	{
		public byte nTic;

		public int nDelay;

		public bool bStop;

		public object nPlayCount;

		public ANITICKER()
		{
			this.nTic = 0;
			this.nDelay = 0;
			this.bStop = false;
			this.nPlayCount = null;
		}
	}
}
