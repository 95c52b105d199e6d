// Stand-in for Futile (the game's 2D sprite library): nodes, containers, sprites, meshes, labels, atlas elements and shaders.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Nodes here only hold their values, and nothing is drawn or put on a stage, unlike Futile, which
/// renders nodes added under its stage.
/// </summary>
public class FNode
{
    public float x;
    public float y;
    public float rotation;
    public float scaleX = 1f;
    public float scaleY = 1f;
    public float alpha = 1f;
    public bool isVisible = true;

    public FContainer container { get; internal set; }

    /// <summary>Reads scaleX; setting it sets both scaleX and scaleY.</summary>
    public float scale
    {
        get => scaleX;
        set
        {
            scaleX = value;
            scaleY = value;
        }
    }

    public void SetPosition(float x, float y)
    {
        this.x = x;
        this.y = y;
    }

    public void SetPosition(Vector2 position)
    {
        SetPosition(position.x, position.y);
    }

    public Vector2 GetPosition() => new Vector2(x, y);

    public void RemoveFromContainer()
    {
        if (container != null) container.RemoveChild(this);
    }

    public void MoveToFront()
    {
        if (container != null) container.AddChild(this);
    }

    public void MoveToBack()
    {
        if (container != null) container.AddChildAtIndex(this, 0);
    }
}

public class FContainer : FNode
{
    private readonly List<FNode> children = new List<FNode>();

    public int GetChildCount() => children.Count;

    public FNode GetChildAt(int index) => children[index];

    /// <summary>Adds the node at the front (last drawn); a node already here moves to the front.</summary>
    public void AddChild(FNode node)
    {
        AddChildAtIndex(node, children.Count);
    }

    public void AddChildAtIndex(FNode node, int index)
    {
        if (node.container != null)
        {
            if (node.container == this)
            {
                int old = children.IndexOf(node);
                children.RemoveAt(old);
                if (old < index) index--;
            }
            else
            {
                node.container.RemoveChild(node);
            }
        }
        index = Math.Max(0, Math.Min(index, children.Count));
        children.Insert(index, node);
        node.container = this;
    }

    public void RemoveChild(FNode node)
    {
        if (children.Remove(node)) node.container = null;
    }

    public void RemoveAllChildren()
    {
        foreach (FNode node in children) node.container = null;
        children.Clear();
    }
}

public class FAtlasElement
{
    public string name;
    public Vector2 sourcePixelSize;
    public Vector2 sourceSize;

    public FAtlasElement()
    {
    }

    public FAtlasElement(string name, Vector2 sourcePixelSize)
    {
        this.name = name;
        this.sourcePixelSize = sourcePixelSize;
        sourceSize = sourcePixelSize;
    }
}

/// <summary>Holds the atlas elements by name. The host adds the elements the code asks for with AddElement.</summary>
public class FAtlasManager
{
    private readonly Dictionary<string, FAtlasElement> elements = new Dictionary<string, FAtlasElement>();

    public void AddElement(FAtlasElement element)
    {
        elements[element.name] = element;
    }

    public FAtlasElement AddElement(string name, Vector2 sourcePixelSize)
    {
        FAtlasElement element = new FAtlasElement(name, sourcePixelSize);
        AddElement(element);
        return element;
    }

    public bool DoesContainElementWithName(string name) => elements.ContainsKey(name);

    public FAtlasElement GetElementWithName(string name)
    {
        if (elements.TryGetValue(name, out FAtlasElement element)) return element;
        throw new KeyNotFoundException("Futile: couldn't find the atlas element named '" + name + "' (add it with Futile.atlasManager.AddElement)");
    }

    public void RemoveAllElements()
    {
        elements.Clear();
    }
}

public class FShader
{
    public string name;

    public FShader(string name)
    {
        this.name = name;
    }

    public static FShader Basic = new FShader("Basic");
}

public static class Futile
{
    public static FAtlasManager atlasManager = new FAtlasManager();
}

public class FSprite : FNode
{
    public FAtlasElement element;
    public FShader shader = FShader.Basic;
    public Color color = Color.white;
    public float anchorX = 0.5f;
    public float anchorY = 0.5f;

    protected FSprite()
    {
    }

    /// <summary>Uses the atlas element of that name when the atlas manager has it, else a bare element of that name.</summary>
    public FSprite(string elementName, bool quadType = true)
    {
        SetElementByName(elementName);
    }

    public void SetElementByName(string elementName)
    {
        // A name the atlas manager lacks gives a bare element of that name with zero size in this
        // stub, unlike Futile, whose GetElementWithName throws on an unknown name.
        element = Futile.atlasManager.DoesContainElementWithName(elementName)
            ? Futile.atlasManager.GetElementWithName(elementName)
            : new FAtlasElement(elementName, Vector2.zero);
    }
}

/// <summary>A quad whose four corners and their colours are set one by one.</summary>
public class CustomFSprite : FSprite
{
    public Vector2[] vertices = new Vector2[4];
    public Color[] verticeColors = new Color[4];

    public CustomFSprite(string elementName)
    {
        SetElementByName(elementName);
        for (int i = 0; i < verticeColors.Length; i++) verticeColors[i] = Color.white;
    }

    public void MoveVertice(int vertice, Vector2 newPos)
    {
        vertices[vertice] = newPos;
    }
}

/// <summary>A quad sprite whose four corners each keep their own colour.</summary>
public class VertexColorSprite : FSprite
{
    public Color[] verticeColors = new Color[4];

    public VertexColorSprite(string elementName)
    {
        SetElementByName(elementName);
        for (int i = 0; i < verticeColors.Length; i++) verticeColors[i] = Color.white;
    }
}

/// <summary>A mesh of triangles over vertices; with customColor each vertex keeps its own colour.</summary>
public class TriangleMesh : FSprite
{
    public class Triangle
    {
        public int a;
        public int b;
        public int c;

        public Triangle(int a, int b, int c)
        {
            this.a = a;
            this.b = b;
            this.c = c;
        }
    }

    public Triangle[] triangles;
    public Vector2[] vertices;
    public Color[] verticeColors;
    public bool customColor;

    public TriangleMesh(string elementName, Triangle[] triangles, bool customColor)
    {
        SetElementByName(elementName);
        this.triangles = triangles;
        this.customColor = customColor;
        int count = 0;
        foreach (Triangle t in triangles) count = Math.Max(count, Math.Max(t.a, Math.Max(t.b, t.c)) + 1);
        vertices = new Vector2[count];
        if (customColor)
        {
            verticeColors = new Color[count];
            for (int i = 0; i < count; i++) verticeColors[i] = Color.white;
        }
    }

    public void MoveVertice(int vertice, Vector2 newPos)
    {
        vertices[vertice] = newPos;
    }

    /// <summary>
    /// A strip of quads, one per segment (4 vertices, 2 triangles each); with pointyTip the last
    /// segment is a single triangle ending in one vertex.
    /// </summary>
    public static TriangleMesh MakeLongMesh(int segments, bool pointyTip, bool customColor)
    {
        List<Triangle> tris = new List<Triangle>();
        for (int i = 0; i < segments; i++)
        {
            int v = i * 4;
            if (pointyTip && i == segments - 1)
            {
                tris.Add(new Triangle(v, v + 1, v + 2));
            }
            else
            {
                tris.Add(new Triangle(v, v + 1, v + 2));
                tris.Add(new Triangle(v + 1, v + 2, v + 3));
            }
        }
        return new TriangleMesh("Futile_White", tris.ToArray(), customColor);
    }
}

public enum FLabelAlignment
{
    Center,
    Left,
    Right,
}

public class FLabel : FNode
{
    public string fontName;
    public string text;
    public Color color = Color.white;
    public FLabelAlignment alignment = FLabelAlignment.Center;

    /// <summary>
    /// The font name is only stored here, with no font lookup or glyph layout, unlike Futile's
    /// FLabel, which takes its font from the atlas manager.
    /// </summary>
    public FLabel(string fontName, string text)
    {
        this.fontName = fontName;
        this.text = text;
    }
}
