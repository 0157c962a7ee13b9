/* Stand-in for user32.dll: keeps the OS cursor's position and answers GetCursorPos and SetCursorPos from it. */
typedef struct { int X; int Y; } POINT;

static POINT s_Cursor;

int GetCursorPos( POINT* lpPoint )
{
    *lpPoint = s_Cursor;
    return 1;
}

int SetCursorPos( int X, int Y )
{
    s_Cursor.X = X;
    s_Cursor.Y = Y;
    return 1;
}
