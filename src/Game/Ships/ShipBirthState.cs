/*
 * Blinks a ship while it is new. On enable its parts move to the NewShip layer, and Update fades
 * all sprites and the tail material in and out until shipBirthDuration passes. The component then
 * disables itself, and OnDisable restores full opacity and calls ResetLayer on each part.
 */
using UnityEngine;

namespace Game.Ships
{
	public class ShipBirthState : MonoBehaviour
	{
		private SpriteRenderer[] shipPartRenderers;
		private LineRenderer tailRenderer;
		private ShipPartLayer[] shipPartLayers;
		private int birthLayer;

		private float birthTime;
		private float direction = -1;

		private void Awake()
		{
			birthLayer = LayerMask.NameToLayer("NewShip");
		}

		private void InitializeComponent()
		{
			shipPartRenderers = GetComponentsInChildren<SpriteRenderer>();
			tailRenderer = GetComponentInChildren<LineRenderer>();
			shipPartLayers = GetComponentsInChildren<ShipPartLayer>();
		}

		private void OnEnable()
		{
			// Part renderers and layers are gathered once, on the first enable, and reused
			// afterwards.
			if(shipPartRenderers == null)
			{
				InitializeComponent();
			}

			foreach(var layer in shipPartLayers)
			{
				layer.SetLayer(birthLayer);
			}

			birthTime = Time.time;
			direction = -1;
		}

		private void OnDisable()
		{
			if(shipPartRenderers != null)
			{
				var rendererColor = shipPartRenderers[0].color;
				rendererColor = new Color(rendererColor.r, rendererColor.g, rendererColor.b, 1);
				ColorizeShipWith(rendererColor);

				foreach(var layer in shipPartLayers)
				{
					layer.ResetLayer();
				}
			}
		}

		private void ColorizeShipWith(Color color)
		{	
			foreach(var sr in shipPartRenderers)
			{
				if(sr != null)
				{
					sr.color = color;
				}
			}
			
			tailRenderer.materials[0].SetColor("_Color", color);
		}

		public void Update()
		{
			if(Time.time - birthTime >= Config.main.shipBirthDuration)
			{
				enabled = false;
			}
			else
			{
				var rendererColor = shipPartRenderers[0].color;
				// Alpha moves by 2 / shipBlinkingDuration per second, so one fade out and back in
				// takes shipBlinkingDuration; for example, 0.5 seconds gives 4 per second and 0.25
				// seconds per fade.
				var colorAlpha = rendererColor.a + direction * Time.deltaTime / Config.main.shipBlinkingDuration * 2;
				rendererColor = new Color(rendererColor.r, rendererColor.g, rendererColor.b, colorAlpha);

				// Direction flips once alpha reaches 0 or 1; the first sprite's alpha is the
				// reference for all parts.
				if(rendererColor.a <= 0)
				{
					direction = 1;
				}
				else if(rendererColor.a >= 1)
				{
					direction = -1;
				}
			
				ColorizeShipWith(rendererColor);
			}
		}
	}
}
