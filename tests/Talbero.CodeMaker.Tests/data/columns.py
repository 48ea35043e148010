# Joins the table's column names for the template's comment line.
result = table + "(" + ", ".join(Columns) + ")"
