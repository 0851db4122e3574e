/*
 * Maps screen-pixel rectangles, measured from the top-left corner, onto world-space sprites,
 * colliders and transforms under an orthographic camera. ChangeCameraSize stores the
 * pixels-per-unit value and the camera in shared static fields, and it sizes the camera so one
 * world unit spans pixelsToUnits screen pixels. Every other method reads both fields. Each
 * conversion resets the scale to one to measure the natural bounds, scales the object so its size
 * matches the rect in pixels, then places its top-left corner at the rect's corner, using delph as
 * world z. getPosition returns that position without moving the object, but the new scale stays
 * applied.
 */
using System;

using UnityEngine;

public static class SpriteToRect
{
    #region Vars
    /// <summary>
    /// Shared by all methods. getPosition and the Transform Convert use it with no fallback, so
    /// ChangeCameraSize must run first; the SpriteRenderer and Collider Convert fall back to
    /// Camera.main.
    /// </summary>
    private static Camera camera;
    /// <summary>
    /// Pixels per world unit; it stays 100 until ChangeCameraSize sets it.
    /// </summary>
    private static int pixelsToUnits = 100;
    #endregion

    #region Custom Methods
    public static void ChangeCameraSize(int _pixelsToUnits)
    {
        pixelsToUnits = _pixelsToUnits;

        camera = Camera.main;
        // Half the screen height in world units. Example: 1080 px at 100 gives 5.4, so the view is
        // 10.8 units tall.
        camera.orthographicSize = Screen.height / 2.0F / _pixelsToUnits;

    }


    public static void ChangeCameraSize(int _pixelsToUnits, Camera _camera)
    {
        pixelsToUnits = _pixelsToUnits;

        camera = _camera;
        camera.orthographicSize = Screen.height / 2.0F / _pixelsToUnits;
    }

    public static Vector3 getPosition(Rect rect, float delph, SpriteRenderer sprite)
    {
        sprite.transform.localScale = Vector3.one;

        Bounds b = sprite.bounds;

        float sizeX, sizeY;

        // Inverse of the natural size in pixels, so the scale makes the world size equal rect
        // pixels divided by pixelsToUnits. Example: bounds 2 units wide at scale one, 100 per unit
        // and a 200 px rect give sizeX 0.005 and scale 1.
        sizeX = 1.0f / (sprite.bounds.size.x * pixelsToUnits);
        sizeY = 1.0f / (sprite.bounds.size.y * pixelsToUnits);

        Vector3 scale = new Vector3(
            rect.width * sizeX,
            rect.height * sizeY,
            1.0f
            );

        sprite.transform.localScale = scale;

        b = sprite.bounds;

        #region camera bounds
        float vertExtent = camera.orthographicSize;
        float horzExtent = camera.aspect * vertExtent;

        // World units per screen pixel. Example: at 1920x1080 with size 5.4 and aspect 16/9,
        // horzExtent is 9.6 and xSens is 0.01. This equals 1/pixelsToUnits only when
        // ChangeCameraSize set the camera size.
        float xSens = (1.0f / Screen.width) * (horzExtent * 2);
        float ySens = (1.0f / Screen.height) * (vertExtent * 2);
        #endregion

        // Screen y grows downward, so rect.y is subtracted from the top edge. Example with the
        // numbers above and rect (100, 200): (-8.6, 3.4), plus the camera position.
        Vector3 position = new Vector3(
            -horzExtent + xSens * rect.x,
            vertExtent + ySens * -rect.y,
            0
            ) + camera.transform.position;

        position.z = delph;

        // Shifts by half the scaled size, so the center lies half a width right of and half a
        // height below the rect corner.
        position += new Vector3(b.size.x / 2.0f, -b.size.y / 2, 0);

        return position;
    }

    /// <summary>
    /// Same computation as the SpriteRenderer overload, but the size is measured through the
    /// Renderer component.
    /// </summary>
    public static Vector3 getPosition(Rect rect, float delph, Transform sprite)
    {
        sprite.transform.localScale = Vector3.one;

        Bounds b = sprite.GetComponent<Renderer>().bounds;

        float sizeX, sizeY;

        sizeX = 1.0f / (sprite.GetComponent<Renderer>().bounds.size.x * pixelsToUnits);
        sizeY = 1.0f / (sprite.GetComponent<Renderer>().bounds.size.y * pixelsToUnits);

        Vector3 scale = new Vector3(
            rect.width * sizeX,
            rect.height * sizeY,
            1.0f
            );

        sprite.transform.localScale = scale;

        b = sprite.GetComponent<Renderer>().bounds;

        #region camera bounds
        float vertExtent = camera.orthographicSize;
        float horzExtent = camera.aspect * vertExtent;

        float xSens = (1.0f / Screen.width) * (horzExtent * 2);
        float ySens = (1.0f / Screen.height) * (vertExtent * 2);
        #endregion

        Vector3 position = new Vector3(
            -horzExtent + xSens * rect.x,
            vertExtent + ySens * -rect.y,
            0
            ) + camera.transform.position;

        position.z = delph;

        position += new Vector3(b.size.x / 2.0f, -b.size.y / 2, 0);

        return position;
    }

    /// <summary>
    /// Same computation as getPosition, but the transform is also moved to the result.
    /// </summary>
    public static void Convert(Rect rect, float delph, Transform sprite)
    {
        sprite.transform.localScale = Vector3.one;

        Bounds b = sprite.GetComponent<Renderer>().bounds;

        float sizeX, sizeY;

        if (sprite.GetComponent<Renderer>() != null)
        {
            sizeX = 1.0f / (sprite.GetComponent<Renderer>().bounds.size.x * pixelsToUnits);
            sizeY = 1.0f / (sprite.GetComponent<Renderer>().bounds.size.y * pixelsToUnits);
        }
        else
        {
            sizeX = 1.0f;
            sizeY = 1.0f;
        }

        Vector3 scale = new Vector3(
            rect.width * sizeX,
            rect.height * sizeY,
            1.0f
            );

        // An infinite scale from zero-size bounds becomes the largest finite float; NaN passes
        // through unchanged.
        scale = new Vector3(
            Mathf.Clamp(scale.x, float.MinValue, float.MaxValue),
            Mathf.Clamp(scale.y, float.MinValue, float.MaxValue),
            Mathf.Clamp(scale.z, float.MinValue, float.MaxValue)
            );

        sprite.transform.localScale = scale;

        b = sprite.GetComponent<Renderer>().bounds;

        #region camera bounds
        float vertExtent = camera.orthographicSize;
        float horzExtent = camera.aspect * vertExtent;

        float xSens = (1.0f / Screen.width) * (horzExtent * 2);
        float ySens = (1.0f / Screen.height) * (vertExtent * 2);
        #endregion

        Vector3 position = new Vector3(
            -horzExtent + xSens * rect.x,
            vertExtent + ySens * -rect.y,
            0
            ) + camera.transform.position;

        position.z = delph;

        position += new Vector3(b.size.x / 2.0f, -b.size.y / 2, 0);

        sprite.transform.position = position;
    }

    public static void Convert(Rect rect, float delph, SpriteRenderer sprite)
    {
        sprite.transform.localScale = Vector3.one;

        Bounds b = sprite.GetComponent<Renderer>().bounds;

        float sizeX, sizeY;

        if (sprite.GetComponent<Renderer>() != null)
        {
            sizeX = 1.0f / (sprite.GetComponent<Renderer>().bounds.size.x * pixelsToUnits);
            sizeY = 1.0f / (sprite.GetComponent<Renderer>().bounds.size.y * pixelsToUnits);
        }
        else
        {
            sizeX = 1.0f;
            sizeY = 1.0f;
        }

        Vector3 scale = new Vector3(
            rect.width * sizeX,
            rect.height * sizeY,
            1.0f
            );

        // With zero-size bounds the scale is infinite or NaN, and the object then keeps scale one.
        if (float.IsInfinity(scale.x) == false && float.IsInfinity(scale.y) == false && 
            float.IsNaN(scale.x) == false && float.IsNaN(scale.y) == false)
        {
            sprite.transform.localScale = scale;
        }

        b = sprite.GetComponent<Renderer>().bounds;

        // Falls back to the main camera if ChangeCameraSize has not run.
        if (camera == null)
        {
            camera = Camera.main;
        }

        #region camera bounds
        float vertExtent = camera.orthographicSize;
        float horzExtent = camera.aspect * vertExtent;

        float xSens = (1.0f / Screen.width) * (horzExtent * 2);
        float ySens = (1.0f / Screen.height) * (vertExtent * 2);
        #endregion

        Vector3 position = new Vector3(
            -horzExtent + xSens * rect.x,
            vertExtent + ySens * -rect.y,
            0
            ) + camera.transform.position;

        position.z = delph;

        position += new Vector3(b.size.x / 2.0f, -b.size.y / 2, 0);

        sprite.transform.position = position;
    }

    /// <summary>
    /// Same placement for a collider, sized from the collider's bounds.
    /// </summary>
    public static void Convert(Rect rect, float delph, Collider sprite)
    {
        sprite.transform.localScale = Vector3.one;

        Bounds b = sprite.GetComponent<Collider>().bounds;

        float sizeX, sizeY;

        if (sprite.GetComponent<Collider>() != null)
        {
            sizeX = 1.0f / (sprite.GetComponent<Collider>().bounds.size.x * pixelsToUnits);
            sizeY = 1.0f / (sprite.GetComponent<Collider>().bounds.size.y * pixelsToUnits);
        }
        else
        {
            sizeX = 1.0f;
            sizeY = 1.0f;
        }

        Vector3 scale = new Vector3(
            rect.width * sizeX,
            rect.height * sizeY,
            1.0f
            );

        sprite.transform.localScale = scale;

        b = sprite.GetComponent<Collider>().bounds;
        
        if (camera == null)
        {
            camera = Camera.main;
        }

        #region camera bounds
        float vertExtent = camera.orthographicSize;
        float horzExtent = camera.aspect * vertExtent;

        float xSens = (1.0f / Screen.width) * (horzExtent * 2);
        float ySens = (1.0f / Screen.height) * (vertExtent * 2);
        #endregion

        Vector3 position = new Vector3(
            -horzExtent + xSens * rect.x,
            vertExtent + ySens * -rect.y,
            0
            ) + camera.transform.position;

        position.z = delph;

        position += new Vector3(b.size.x / 2.0f, -b.size.y / 2, 0);

        sprite.transform.position = position;
    }
    #endregion
}
