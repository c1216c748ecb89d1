using UnityEngine;
using Xunit;

public class HeroTests : SceneTest {
	[Fact]
	public void ToolSelectShowsOnlyTheChosenTool() {
		Play("tap Alpha3", "wait 0.1");
		Assert.True(Globals.usingBuild);
		Assert.False(Globals.usingSword || Globals.usingPortalGun || Globals.usingHook);
		Assert.True(Get<ParticleEmitter>("buildParticle").emit);
		Assert.False(Go("sword").renderer.enabled || Go("grappleGun").renderer.enabled || Go("portalGun").renderer.enabled);
		Assert.Equal("blockIcon0", Tex("hudWeapon").name);
		Play("tap Alpha4", "wait 0.1");
		Assert.True(Globals.usingHook && !Globals.usingBuild);
		Assert.True(Go("grappleGun").renderer.enabled);
		Assert.False(Get<ParticleEmitter>("buildParticle").emit);
		Assert.Equal("harpoonIcon", Tex("hudWeapon").name);
		Play("tap Alpha1", "wait 0.1");
		Assert.True(Go("sword").renderer.enabled && !Go("grappleGun").renderer.enabled);
		Assert.Equal("swordIcon", Tex("hudWeapon").name);
		Play("tap Alpha2", "wait 0.1");
		Assert.True(Go("portalGun").renderer.enabled && !Go("sword").renderer.enabled);
		Assert.Equal("portalGunIcon", Tex("hudWeapon").name);
	}
}
