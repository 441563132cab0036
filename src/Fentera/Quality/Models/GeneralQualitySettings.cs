/*
 * Turns the player's general graphics choices into global engine state. The serialized fields hold
 * the chosen levels. OnApply, inherited from BaseSettings, reads them in a fixed order and writes
 * Unity's QualitySettings, global shader keywords, texture and anisotropy limits, and static
 * switches on DecalManager, Effect and EnvironmentEffectController. Edits to the fields change
 * nothing until OnApply runs.
 */
using Fentera.Settings;
using Fentera.Decals;

namespace Fentera.Quality.Models
{
	[SettingPCOnly]
	[System.Serializable]
	public class GeneralQualitySettings : BaseSettings
	{
		public override string Name { get { return "QualityLevel_General_SettingsCategory_GraphicsSettings"; } }
		public override string Icon{get { return "gui_settings_graphics_icon"; }}

		[SettingName("QualitySetting_General_Shaders")]
		public TriLevelQualitySetting ShaderQuality;

		[SettingName("QualitySetting_General_ShadowResolution")]
		public TriLevelToggleQualitySetting ShadowResolution;

		[SettingName("QualitySetting_General_SoftShadows")]
		public bool SoftShadows;

		/// <summary>
		/// The three option names line up with the Low, Mid and High cases that OnApply maps to a
		/// texture limit.
		/// </summary>
		[SettingName("QualitySetting_General_TextureResolution")]
		[SettingOptionNames("QualityLevel_General_TextureResolution_Low","QualityLevel_General_TextureResolution_Mid","QualityLevel_General_TextureResolution_High")]
		public TriLevelQualitySetting TextureResolution;

		/// <summary>
		/// Five option names, matching the five cases of the filtering switch in OnApply, from Off
		/// through VeryHigh.
		/// </summary>
		[SettingName("QualitySetting_General_AnistropicFiltering")]
		[SettingOptionNames("QualityLevel_General_AnistropicFiltering_Off","QualityLevel_General_AnistropicFiltering_Low","QualityLevel_General_AnistropicFiltering_Mid","QualityLevel_General_AnistropicFiltering_High", "QualityLevel_General_AnistropicFiltering_VeryHigh")]
		public QuadLevelToggleQualitySetting AnisotropicFiltering;

		[SettingName("QualitySetting_General_Decals")]
		public bool Decals = true;

		[SettingName("QualitySetting_General_Particles")]
		public bool EnableExtraEffects = true;

		public override void OnApply()
		{
			UnityEngine.DynamicGI.updateThreshold = 9001f;
			UnityEngine.QualitySettings.pixelLightCount = 6;
			// Every shader level keeps the maximum LOD at 600, so only the keywords differ. High
			// turns on the high keyword, Low turns on the low one, and Mid turns on neither, so at
			// most one is ever enabled.
			switch (ShaderQuality)
			{
				case TriLevelQualitySetting.High:
					UnityEngine.Shader.globalMaximumLOD = 600;
					UnityEngine.Shader.DisableKeyword("LOW_QUALITY_SHADERS");
					UnityEngine.Shader.EnableKeyword("HIGH_QUALITY_SHADERS");
					break;
				case TriLevelQualitySetting.Mid:
					UnityEngine.Shader.globalMaximumLOD = 600;
					UnityEngine.Shader.DisableKeyword("LOW_QUALITY_SHADERS");
					UnityEngine.Shader.DisableKeyword("HIGH_QUALITY_SHADERS");
					break;
				case TriLevelQualitySetting.Low:
					UnityEngine.Shader.globalMaximumLOD = 600;
					UnityEngine.Shader.EnableKeyword("LOW_QUALITY_SHADERS");
					UnityEngine.Shader.DisableKeyword("HIGH_QUALITY_SHADERS");
					break;
			}

			// The shadow type is set before the resolution switch so that its Off case can
			// override it with Disable.
			if(this.SoftShadows)
			{
				UnityEngine.QualitySettings.shadows = UnityEngine.ShadowQuality.All;
			}
			else
			{
				UnityEngine.QualitySettings.shadows = UnityEngine.ShadowQuality.HardOnly;
			}
			switch (ShadowResolution)
			{
				// Off only disables shadows and leaves resolution, cascades and distance at their
				// previous values.
				case TriLevelToggleQualitySetting.Off:
					UnityEngine.QualitySettings.shadows = UnityEngine.ShadowQuality.Disable;
					break;
				case TriLevelToggleQualitySetting.Low:
					UnityEngine.QualitySettings.shadowResolution = UnityEngine.ShadowResolution.Low;
					UnityEngine.QualitySettings.shadowCascades = 0;
					UnityEngine.QualitySettings.shadowDistance = 40;
					break;
				case TriLevelToggleQualitySetting.Mid:
					UnityEngine.QualitySettings.shadowResolution = UnityEngine.ShadowResolution.Medium;
					UnityEngine.QualitySettings.shadowCascades = 0;
					UnityEngine.QualitySettings.shadowDistance = 40;
					break;
				// High keeps Medium resolution but adds two cascades. With a split of 0.33 and a
				// distance of 50, the first cascade covers about 16.5 units from the camera.
				case TriLevelToggleQualitySetting.High:
					UnityEngine.QualitySettings.shadowResolution = UnityEngine.ShadowResolution.Medium;
					UnityEngine.QualitySettings.shadowCascades = 2;
					UnityEngine.QualitySettings.shadowCascade2Split = 0.33f;
					UnityEngine.QualitySettings.shadowDistance = 50;
					break;
			}

			UnityEngine.QualitySettings.shadowProjection = UnityEngine.ShadowProjection.StableFit;

			// The limit drops that many mip levels from every texture: a 2048 texture loads at 512
			// on Low (limit 2) and at 1024 on Mid (limit 1).
			switch (TextureResolution)
			{
				case TriLevelQualitySetting.Low:
					UnityEngine.QualitySettings.masterTextureLimit = 2;
					break;
				case TriLevelQualitySetting.Mid:
					UnityEngine.QualitySettings.masterTextureLimit = 1;
					break;
				case TriLevelQualitySetting.High:
					UnityEngine.QualitySettings.masterTextureLimit = 0;
					break;
			}

			// The first argument is the minimum and the second the maximum anisotropic level; High
			// and VeryHigh raise the minimum to equal the maximum.
			switch (AnisotropicFiltering)
			{
				case QuadLevelToggleQualitySetting.Off:					
					UnityEngine.Texture.SetGlobalAnisotropicFilteringLimits(1, 1);
					break;
				case QuadLevelToggleQualitySetting.Low:					
					UnityEngine.Texture.SetGlobalAnisotropicFilteringLimits(1, 2);
					break;
				case QuadLevelToggleQualitySetting.Mid:					
					UnityEngine.Texture.SetGlobalAnisotropicFilteringLimits(1, 4);
					break;
				case QuadLevelToggleQualitySetting.High:					
					UnityEngine.Texture.SetGlobalAnisotropicFilteringLimits(8, 8);
					break;
				case QuadLevelToggleQualitySetting.VeryHigh:					
					UnityEngine.Texture.SetGlobalAnisotropicFilteringLimits(16, 16);
					break;
			}

			// These are static switches on other classes, so they act globally. EnableExtraEffects
			// drives two of them, one in inverted sense.
			DecalManager.EnableDecals = this.Decals;
			Effect.DisableNonEssentialEffects = !this.EnableExtraEffects;
			EnvironmentEffectController.EnableEnvironmentEffect = this.EnableExtraEffects;

            UnityEngine.QualitySettings.blendWeights = UnityEngine.BlendWeights.FourBones;

        }
	}
}
