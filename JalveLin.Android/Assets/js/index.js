// The main menu's script: its links and buttons work as plain HTML, so it has nothing to do yet.
'use strict';
