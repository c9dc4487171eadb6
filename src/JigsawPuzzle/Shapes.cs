/*
 * A serializable record pairing a shape name with its piece, shadow and placeholder sprites. The
 * four-argument constructor sets all the fields at once. ShapeNames holds thirty names in a fixed
 * order.
 */
using System;
using UnityEngine;
namespace JigsawPuzzle
{
    [Serializable]
    public class Shapes
    {
        public string name;
        public Sprite Shape;
        public Sprite Shadow;
        public Sprite PlaceHolder;
        public Shapes() { }
        public Shapes(string _name, Sprite spriteObject, Sprite shadowObject,Sprite placeHolder)
        {
            name = _name;
            Shape = spriteObject;
            Shadow = shadowObject;
            PlaceHolder = placeHolder;
        }
        public static string[] ShapeNames = new string[] { "Star", "Marigold", "Banana", "Sitar", "Sun", "Diamond", "Cloud", "Hibiscus", "Cherry", "Grapes", "Firelight", "Paduka", "Kamandalu", "Apple", "WaterMelon", "Orange", "Crown", "Earthen Lamp", "Arrow", "Kalash", "Bow", "Butterfly", "Earth", "Tabla", "Pot", "Book", "Laddu", "Feather", "Flute", "Shankha" };
    }
}
