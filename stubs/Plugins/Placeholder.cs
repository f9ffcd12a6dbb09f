// Replacements for outside code (see README.md).
