/*
 * Extends Command with public PageX and PageY coordinates, Control and Owner references and an
 * Intent string.
 */
using System;
using CS2JS;

using DORSANIA.Controls;

namespace DORSANIA.Commands
{
    public class ContextMenuOpenCommand : Command
    {
        public double PageX;
        public double PageY;
        public Control Control;
        public Control Owner;
        public String Intent;
    }
}
