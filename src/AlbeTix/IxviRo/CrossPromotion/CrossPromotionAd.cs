/*
 * Holds one cross-promotion entry: a link and its image address. DownloadImage, run as a
 * coroutine, turns the fetched image into a sprite and only then marks the entry available, and
 * until then OnTouched gives out no link.
 */
using System;
using System.Collections;
using UnityEngine;

namespace AlbeTix.IxviRo.CrossPromotion
{
	public class CrossPromotionAd
	{
		public delegate void ImageDownloadDelegate();

		private Sprite _image;

		private string _url;

		private string _imageUrl;

		private bool _available;

		public Sprite sprite
		{
			get
			{
				return _image;
			}
			set
			{
				_image = value;
			}
		}

		public string url
		{
			get
			{
				return _url;
			}
			set
			{
				_url = value;
			}
		}

		public CrossPromotionAd(string url, string imageUrl)
		{
			_image = null;
			_url = url;
			_imageUrl = imageUrl;
			_available = false;
		}

		public IEnumerator DownloadImage(ImageDownloadDelegate callback)
		{
			WWW request = new WWW(_imageUrl);
			// Waits until the request has finished, whether it failed or not.
			yield return request;
			if (request.error == null)
			{
				try
				{
					// Each read of request.texture makes a new texture, so it is read once. The pivot
					// is centred, at 56 pixels per unit.
					Texture2D texture = request.texture;
					_image = Sprite.Create(texture, new Rect(0f, 0f, texture.width, texture.height), Vector2.one * 0.5f, 56f);
					if (_image != null)
					{
						_available = true;
					}
				}
				catch (Exception e)
				{
					Debug.Log("IxviRo image download error: " + e);
				}
			}
			// The callback runs even when the download or sprite creation failed, so callers need
			// IsAvailable to tell the outcomes apart.
			request.Dispose();
			if (callback != null)
			{
				callback();
			}
		}

		public string OnTouched()
		{
			if (IsAvailable())
			{
				return _url;
			}
			// An empty string means the image never loaded.
			return string.Empty;
		}

		public bool IsAvailable()
		{
			return _available;
		}
	}
}
