/*
 * Event payload that carries a maximum zoom and a zoom speed.
 */
using System;



class ZoomEventArgs : EventArgs
    {
        public float MaxZoom;
        public float ZoomSpeed;
    }
