using UnityEngine;
using Xunit;

public class EditorTests : SceneTest {
	[Fact]
	public void TextEdit3DTakesTypedTextAfterAClick() {
		TextMesh mesh = Text("field");
		mesh.gameObject.AddComponent<BoxCollider>();
		TextEdit3D field = mesh.gameObject.AddComponent<TextEdit3D>();
		Engine.Frame();
		Engine.Type("ignored");
		Engine.Frame();
		Engine.Mouse(mesh.gameObject, "OnMouseDown");
		Engine.Type("lvl2x\b");
		Engine.Frame();
		Assert.Equal("lvl2", mesh.text);
		Engine.Type(".lvl\nmore");
		Engine.Frame();
		Engine.Type("z");
		Engine.Frame();
		Assert.Equal("lvl2.lvl", field.GetTextInput());
	}
}
